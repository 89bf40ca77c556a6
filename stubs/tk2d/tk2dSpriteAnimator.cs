// Stand-in for 2D Toolkit: sprite animation clips, libraries and the animator that plays them
using System;
using UnityEngine;

[Serializable]
public class tk2dSpriteAnimationFrame
{
	public int spriteId;
}

[Serializable]
public class tk2dSpriteAnimationClip
{
	/// <summary>
	/// Only two wrap modes here; real 2D Toolkit also has ping-pong, looped-section and
	/// single-frame modes.
	/// </summary>
	public enum WrapMode { Loop, Once }

	public string name;
	public float fps = 30f;
	public tk2dSpriteAnimationFrame[] frames;
	public WrapMode wrapMode;
}

public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimation Library;
	public int DefaultClipId;

	public event Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	tk2dSpriteAnimationClip mCurrentClip;
	float mClipTime;
	bool mPlaying;

	public tk2dSpriteAnimationClip CurrentClip
	{
		get { return mCurrentClip; }
	}

	public bool Playing
	{
		get { return mPlaying; }
	}

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		return Array.Find(Library.clips, clip => clip.name == name);
	}

	tk2dSpriteAnimationClip DefaultClip()
	{
		return Library.clips[DefaultClipId];
	}

	public bool IsPlaying(tk2dSpriteAnimationClip clip)
	{
		return mPlaying && clip != null && mCurrentClip == clip;
	}

	/// <summary>
	/// Nothing starts playback on its own here; real 2D Toolkit plays the default clip at start
	/// when set to play automatically.
	/// </summary>
	public void Play()
	{
		Play(mCurrentClip != null ? mCurrentClip : DefaultClip());
	}

	public void Play(tk2dSpriteAnimationClip clip)
	{
		if (clip == null || IsPlaying(clip))
			return;
		mCurrentClip = clip;
		mClipTime = 0f;
		mPlaying = true;
		ShowFrame(0);
	}

	public void Stop()
	{
		mPlaying = false;
	}

	void Update()
	{
		if (!mPlaying)
			return;
		tk2dSpriteAnimationClip clip = mCurrentClip;
		int count = clip.frames == null ? 0 : clip.frames.Length;
		int n = Math.Max(count, 1);
		mClipTime += Time.deltaTime * clip.fps;
		if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once)
		{
			if (mClipTime >= n)
			{
				ShowFrame(n - 1);
				mPlaying = false;
				if (AnimationCompleted != null)
					AnimationCompleted(this, clip);
				return;
			}
			ShowFrame((int)mClipTime);
		}
		else
		{
			mClipTime %= n;
			ShowFrame((int)mClipTime);
		}
	}

	void ShowFrame(int frame)
	{
		if (mCurrentClip.frames == null || frame < 0 || frame >= mCurrentClip.frames.Length)
			return;
		tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
		if (sprite != null && sprite.spriteId != mCurrentClip.frames[frame].spriteId)
			sprite.spriteId = mCurrentClip.frames[frame].spriteId;
	}
}
