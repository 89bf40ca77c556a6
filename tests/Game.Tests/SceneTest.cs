/*
 * Base for scene tests. Each instance points persistentDataPath at its own temporary folder,
 * captures console output, seeds Random with 0 and builds a GameScene, and Dispose undoes these
 * steps and deletes the folder. Helpers send text commands to the scene's Execute, where an empty
 * reply means success, and parse the "status" reply into key/value pairs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public abstract class SceneTest : IDisposable
{
	protected GameScene mScene;
	readonly StringWriter mLog = new StringWriter();
	readonly TextWriter mConsole = Console.Out;
	/// <summary>
	/// A new GUID per instance keeps each test's saved data apart.
	/// </summary>
	readonly string mDataPath = Path.Combine(Path.GetTempPath(), "spaceduck-test-" + Guid.NewGuid().ToString("N"));

	protected SceneTest()
	{
		// Set before Build so that anything the scene saves lands in the temporary folder.
		Application.persistentDataPath = mDataPath;
		Console.SetOut(mLog);
		UnityEngine.Random.InitState(0);
		mScene = GameScene.Build();
	}

	public void Dispose()
	{
		Console.SetOut(mConsole);
		Application.persistentDataPath = null;
		if (Directory.Exists(mDataPath))
			Directory.Delete(mDataPath, true);
	}

	protected string Log { get { return mLog.ToString(); } }

	protected string DataPath { get { return mDataPath; } }

	protected void Relaunch()
	{
		// Reseeding gives the rebuilt scene the same random state as the first build.
		UnityEngine.Random.InitState(0);
		mScene = GameScene.Build();
	}

	protected void Run(params string[] commands)
	{
		foreach (string command in commands)
			Assert.Equal("", mScene.Execute(command));
	}

	protected Dictionary<string, string> Status()
	{
		Dictionary<string, string> status = new Dictionary<string, string>();
		// Values are matched lazily up to the next " word=" or the end, so they may contain
		// spaces. For example, "icon=pause symbols=a b" maps symbols to "a b".
		foreach (Match m in Regex.Matches(mScene.Execute("status"), @"(\w+)=(.*?)(?= \w+=|$)"))
			status[m.Groups[1].Value] = m.Groups[2].Value;
		return status;
	}

	protected string[] Symbols()
	{
		string symbols = Status()["symbols"];
		// "none" means no symbols; otherwise entries are separated by ';'.
		return symbols == "none" ? new string[0] : symbols.Split(';');
	}

	protected void Swipe(string symbol)
	{
		Run("swipe " + symbol.Replace('-', ' '));
	}

	protected void StartRun()
	{
		Run("wait 1", "click Play", "wait 1");
		// Swipes the first symbol shown, at most 6 times, until the icon reads pause.
		for (int i = 0; i < 6 && Status()["icon"] != "pause"; i++)
			Swipe(Symbols()[0]);
		Assert.Equal("pause", Status()["icon"]);
	}

	protected bool WaitFor(Func<bool> condition, float seconds)
	{
		// Polls every 0.25 s and checks once more after the last wait.
		for (float t = 0f; t < seconds; t += 0.25f)
		{
			if (condition())
				return true;
			Run("wait 0.25");
		}
		return condition();
	}

	protected static bool Pooled(GameObject go)
	{
		return !go.activeSelf && go.transform.parent != null && go.transform.parent.name == "ObjectPool";
	}

	protected static float X(string pair)
	{
		// Invariant culture makes "1.5,2" parse as 1.5 whatever the machine's locale.
		return float.Parse(pair.Split(',')[0], System.Globalization.CultureInfo.InvariantCulture);
	}
}
