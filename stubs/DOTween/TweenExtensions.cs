// Replacement for DOTween: chainable tween settings and playback control
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (!t.isKilled)
				t.easeType = ease;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			return SetLoops(t, loops, LoopType.Restart);
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (!t.isKilled)
			{
				// Unlike DOTween, which ignores SetLoops once the tween has started, this changes
				// the loop count at any time.
				t.loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
				t.loopType = loopType;
			}
			return t;
		}

		public static T SetRelative<T>(this T t) where T : Tweener
		{
			if (!t.isKilled && !t.isStarted)
				t.isRelative = true;
			return t;
		}

		public static T From<T>(this T t) where T : Tweener
		{
			return From(t, false);
		}

		public static T From<T>(this T t, bool isRelative) where T : Tweener
		{
			if (!t.isKilled && !t.isStarted)
			{
				t.isFrom = true;
				if (isRelative)
					t.isRelative = true;
			}
			return t;
		}

		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
		{
			if (!t.isKilled)
				t.autoKill = autoKillOnCompletion;
			return t;
		}

		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			if (!t.isKilled)
				t.isIndependentUpdate = isIndependentUpdate;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (!t.isKilled)
				t.onComplete = action;
			return t;
		}
	}

	public static class TweenExtensions
	{
		public static T Pause<T>(this T t) where T : Tween
		{
			if (!t.isKilled)
				t.isPaused = true;
			return t;
		}

		public static T Play<T>(this T t) where T : Tween
		{
			if (!t.isKilled)
			{
				t.isPaused = false;
				t.Register();
			}
			return t;
		}

		public static void Restart(this Tween t, bool includeDelay = true)
		{
			if (t.isKilled || t.isNested)
				return;
			// includeDelay is never read, whereas DOTween skips the tween's delay when it is
			// false.
			t.isComplete = false;
			t.isPaused = false;
			t.GotoPosition(0f);
			t.Register();
		}

		public static void Goto(this Tween t, float to, bool andPlay = false)
		{
			if (t.isKilled || t.isNested)
				return;
			float full = t.FullDuration;
			t.GotoPosition(to < 0f ? 0f : (to > full ? full : to));
			t.isComplete = t.position >= full;
			t.isPaused = !andPlay;
			t.Register();
		}

		public static bool IsPlaying(this Tween t)
		{
			return t != null && !t.isKilled && !t.isPaused && !t.isComplete;
		}

		public static CustomYieldInstruction WaitForCompletion(this Tween t)
		{
			return new TweenCompletionWait(t);
		}
	}
}
