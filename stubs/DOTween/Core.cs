// Replacement for DOTween: getter/setter delegates and the updater that advances the playing tweens
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();

	public delegate void DOSetter<in T>(T pNewValue);

	class DOTweenComponent : MonoBehaviour
	{
		static DOTweenComponent sInstance;
		static List<Tween> sTweens = new List<Tween>();
		static List<Tween> sPlaying = new List<Tween>();

		internal static void Add(Tween t)
		{
			if (sInstance == null)
			{
				sTweens.Clear();
				sInstance = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
			}
			if (!sTweens.Contains(t))
				sTweens.Add(t);
		}

		internal static void Remove(Tween t)
		{
			sTweens.Remove(t);
		}

		void Update()
		{
			if (sInstance != this)
				return;
			sPlaying.Clear();
			sPlaying.AddRange(sTweens);
			foreach (Tween t in sPlaying)
			{
				if (!t.isKilled && !t.isNested && !t.isPaused && !t.isComplete)
					t.Tick(t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
			}
		}
	}

	class TweenCompletionWait : CustomYieldInstruction
	{
		Tween mTween;

		internal TweenCompletionWait(Tween t)
		{
			mTween = t;
		}

		public override bool keepWaiting
		{
			get { return mTween != null && !mTween.isKilled && !mTween.isComplete; }
		}
	}
}
