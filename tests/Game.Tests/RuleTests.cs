/*
 * Tests for the game's helper classes, each running on a scene built fresh by SceneTest's
 * constructor. Tests that touch scene singletons first run "wait 0.1" so the scene can start
 * before instance fields are read. The persistence test calls Relaunch to rebuild the scene, so
 * later reads must come from what was saved and not from memory.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class RuleTests : SceneTest
{
	[Fact]
	public void SecuredPlayerPrefsKeepsEachTypeAcrossASave()
	{
		// One key per supported type. "gone" is written and then deleted before save(), so after
		// the reload it must read as absent rather than as 1.
		SecuredPlayerPrefs.setString("s", "text");
		SecuredPlayerPrefs.setFloat("f", 1.5f);
		SecuredPlayerPrefs.setInt("i", 7);
		SecuredPlayerPrefs.setBool("b", true);
		SecuredPlayerPrefs.setHashtable("h", new Hashtable { { "k", "v" } });
		SecuredPlayerPrefs.setArrayList("a", new ArrayList { "x", "y" });
		SecuredPlayerPrefs.setInt("gone", 1);
		SecuredPlayerPrefs.deleteKey("gone");
		SecuredPlayerPrefs.save();

		// Relaunch rebuilds the scene but leaves persistentDataPath unchanged, so the reads below
		// see only what save() wrote.
		Relaunch();
		Assert.Equal("text", SecuredPlayerPrefs.getString("s"));
		Assert.Equal(1.5f, SecuredPlayerPrefs.getFloat("f"));
		Assert.Equal(7, SecuredPlayerPrefs.getInt("i"));
		Assert.True(SecuredPlayerPrefs.getBool("b"));
		Assert.Equal("v", SecuredPlayerPrefs.getHashtable("h")["k"]);
		Assert.Equal(new ArrayList { "x", "y" }, SecuredPlayerPrefs.getArrayList("a"));
		Assert.False(SecuredPlayerPrefs.hasKey("gone"));
		// Missing keys fall back to the supplied default, which is 3 and "d" here.
		Assert.Equal(3, SecuredPlayerPrefs.getInt("gone", 3));
		Assert.Equal("d", SecuredPlayerPrefs.getString("gone", "d"));

		SecuredPlayerPrefs.deleteAll();
		Assert.False(SecuredPlayerPrefs.hasKey("s"));
	}

	[Fact]
	public void MiniJsonExtensionsRoundTrip()
	{
		// Trailing whitespace after the object must be accepted. Numbers come back as double, so 1
		// parses to 1.0.
		Hashtable table = "{\"a\": [1, \"two\", true, null]}  ".hashtableFromJson();
		Assert.Equal(new ArrayList { 1.0, "two", true, null }, table["a"]);
		// Serialized output has no spaces between tokens.
		Assert.Equal("[1,\"two\",true,null]", ((ArrayList)table["a"]).toJson());
		Assert.Equal("{\"k\":\"v\"}", new Dictionary<string, string> { { "k", "v" } }.toJson());
		Assert.Equal("v", new Hashtable { { "k", "v" } }.toJson().hashtableFromJson()["k"]);
		// Input that is not JSON yields null rather than throwing.
		Assert.Null("not json".arrayListFromJson());
	}

	[Fact]
	public void ObjectPoolServesByPrefabAndByName()
	{
		Run("wait 0.1");
		ObjectPool pool = ObjectPool.instance;
		GameObject byName = pool.GetObjectForType("Ground16");
		Assert.Equal("Ground16", byName.name);
		Assert.True(byName.activeSelf);
		// After an object is pooled, asking for its prefab with these flags returns the same
		// instance, so pooled objects are reused rather than recreated.
		Assert.True(pool.PoolObject(byName));
		Assert.Same(byName, pool.GetObjectForType(pool.Entries.First(e => e.Prefab.name == "Ground16").Prefab, null, false, true));
		Assert.Null(pool.GetObjectForType("Nothing"));

		// PoolObject(stray, false) rejects an object that matches no pool entry, but the
		// one-argument overload accepts it, and the object is gone after the next wait. The check
		// uses == rather than Assert.Null because Unity's overloaded == treats destroyed objects
		// as null.
		GameObject stray = new GameObject("Stray");
		Assert.False(pool.PoolObject(stray, false));
		Assert.True(pool.PoolObject(stray));
		Run("wait 0.1");
		Assert.True(stray == null);
	}

	[Fact]
	public void PrefabHelperCopiesPosesAndFindsChildren()
	{
		GameObject a = new GameObject("A");
		GameObject b = new GameObject("B");
		new GameObject("A1").transform.parent = a.transform;
		new GameObject("B1").transform.parent = b.transform;
		b.transform.GetChild(0).localPosition = new Vector3(1f, 2f, 0f);
		b.transform.GetChild(0).gameObject.SetActive(false);
		// POSE copies the child's local position but not its inactive state. Passing the raw flag
		// 2u afterwards does copy the active flag.
		a.transform.CopyState(b.transform, PrefabState.POSE);
		Assert.Equal(new Vector3(1f, 2f, 0f), a.transform.GetChild(0).localPosition);
		Assert.True(a.transform.GetChild(0).gameObject.activeSelf);
		a.transform.CopyState(b.transform, 2u);
		Assert.False(a.transform.GetChild(0).gameObject.activeSelf);
		// The expected count of 2 covers A together with its one child, A1.
		Assert.Equal(2, a.GetAllChilds<Transform>().Length);
	}

	[Fact]
	public void ScreenScalingAssumesNinetySixDpi()
	{
		// At the 96 DPI reference, a height of 1080 scales by 1 and a width of 960 scales by 0.5.
		Assert.Equal(96f, ScreenUtils.DPI);
		Assert.Equal(1f, ScreenUtils.getDPIHeightScaling(96f, 1080));
		Assert.Equal(0.5f, ScreenUtils.getDPIWidthScaling(96f, 960));
		Assert.Equal(Vector3.one, GameObject.Find("StateMachine").transform.localScale);
	}

	[Fact]
	public void CollectionHelperRemovesAndShuffles()
	{
		List<string> list = new List<string> { "a", "b", "c", "d" };
		// FastRemove moves the last element into the freed slot, so removing "b" from a,b,c,d
		// gives a,d,c. Removing index 0 from a,d,c then gives c,d. A missing value or an index out
		// of range returns false.
		Assert.True(list.FastRemove("b"));
		Assert.Equal(new[] { "a", "d", "c" }, list);
		Assert.False(list.FastRemove("z"));
		Assert.True(list.FastRemove(0));
		Assert.Equal(new[] { "c", "d" }, list);
		Assert.False(list.FastRemove(5));
		List<int> deck = Enumerable.Range(0, 20).ToList();
		deck.Shuffle();
		// Sorting back to 0..19 proves that Shuffle loses and duplicates nothing. The NotEqual
		// check proves that the order did change.
		Assert.Equal(Enumerable.Range(0, 20), deck.OrderBy(i => i));
		Assert.NotEqual(Enumerable.Range(0, 20), deck);
	}

	[Fact]
	public void NumberPoolReusesReturnedNumbers()
	{
		NumberPool pool = new NumberPool();
		// Numbers are issued from 0 upward, and a returned number is reused before a new one is
		// issued. With 0 and 1 taken and 0 returned, the next two calls give 0 and then 2.
		Assert.Equal(0, pool.getNumber());
		Assert.Equal(1, pool.getNumber());
		pool.returnNumber(0);
		Assert.Equal(0, pool.getNumber());
		Assert.Equal(2, pool.getNumber());
	}

	[Fact]
	public void CopyTransformFollowsItsTarget()
	{
		GameObject target = new GameObject("Target");
		target.transform.position = new Vector3(3f, 4f, 0f);
		CopyTransform copy = new GameObject("Copy").AddComponent<CopyTransform>();
		copy.mTarget = target.transform;
		// The wait lets the component update after mTarget was assigned post-AddComponent.
		Run("wait 0.1");
		Assert.Equal(new Vector3(3f, 4f, 0f), copy.transform.position);
	}

	[Fact]
	public void TimeManipulatorKeepsItsScaleWhilePaused()
	{
		// While paused, setting timeScale stores the value but keeps Time.timeScale at 0.
		// Unpausing applies the stored 0.5.
		TimeManipulator.paused = true;
		TimeManipulator.timeScale = 0.5f;
		Assert.Equal(0f, Time.timeScale);
		TimeManipulator.paused = false;
		Assert.Equal(0.5f, Time.timeScale);
	}

	[Fact]
	public void PlatformManagerMasksUseTheProjectLayers()
	{
		// Each mask is an OR of single-layer bits, so the order of the terms doesn't affect the
		// value.
		Assert.Equal((1 << 8) | (1 << 9), PlatformManager.DestructibleTerrainMask);
		Assert.Equal((1 << 10) | (1 << 11) | (1 << 8), PlatformManager.MovablePlayerDestructibleMask);
		Assert.Equal((1 << 11) | (1 << 8) | (1 << 9), PlatformManager.PlayerDestructibleTerrainMask);
		Assert.Equal(5, PlatformManager.UILayer);
	}

	[Fact]
	public void BundleInfoComesFromItsAsset()
	{
		Assert.Equal("1.0", BundleInfo.Instance.Version);
		Assert.Equal("com.calridex.spaceduck", BundleInfo.Instance.Identifier);
		Assert.Equal("Space Duck", BundleInfo.Instance.ProductName);
	}

	[Fact]
	public void EasySymbolsAvoidKnightMovesAndKeepTheirStepCount()
	{
		Run("wait 0.1");
		RandomSymbol symbol = SymbolManager.instance.getNextSymbol();
		for (int i = 0; i < 50; i++)
		{
			// A step whose absolute dx plus dy equals 3 with both nonzero, such as (1,2) or (2,1),
			// is a knight move, which easy symbols must not contain. The length must stay within 3
			// to 8 points.
			symbol.generateEasy(2, 3);
			List<Point> seq = symbol._Sequence;
			Assert.InRange(seq.Count, 3, 8);
			for (int j = 1; j < seq.Count; j++)
			{
				int dx = System.Math.Abs(seq[j].x - seq[j - 1].x), dy = System.Math.Abs(seq[j].y - seq[j - 1].y);
				Assert.False(dx + dy == 3 && dx > 0 && dy > 0);
			}
			// The same symbol is regenerated with generate(1, 2), whose length must stay within 2
			// to 9.
			symbol.generate(1, 2);
			Assert.InRange(symbol._Sequence.Count, 2, 9);
		}
	}

	[Fact]
	public void LevelSequencesNeverRepeatInARow()
	{
		Run("wait 0.1");
		LevelSequence last = null;
		for (int i = 0; i < 40; i++)
		{
			// Consecutive draws for level 0 must differ and must all belong to level 0. A level
			// with no sequences, 9 here, returns null.
			LevelSequence next = LevelManager.instance.getRandomSequence(0);
			Assert.NotSame(last, next);
			Assert.Equal(0, next.mLevel);
			last = next;
		}
		Assert.Null(LevelManager.instance.getRandomSequence(9));
	}

	[Fact]
	public void TheMedalFollowsTheScore()
	{
		// With score 9 the medal is gold and its first child is shown. With 4 it is silver and the
		// child is hidden. After hide(), a score of 0 leaves the medal inactive.
		Medal medal = Object.FindObjectsOfType<GameOverMenu>()[0].mMedal;
		medal.show(9);
		Assert.Equal("medal_gold", medal.GetComponent<tk2dSprite>().CurrentSprite.name);
		Assert.True(medal.transform.GetChild(0).gameObject.activeSelf);
		medal.show(4);
		Assert.Equal("medal_silver", medal.GetComponent<tk2dSprite>().CurrentSprite.name);
		Assert.False(medal.transform.GetChild(0).gameObject.activeSelf);
		medal.hide();
		medal.show(0);
		Assert.False(medal.gameObject.activeSelf);
	}
}
