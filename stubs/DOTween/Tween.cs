// Replacement for DOTween: Tween, Tweener and Sequence, their timing, loops and completion
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	/// <summary>
	/// Only Restart and Yoyo are defined, unlike DOTween, which also offers Incremental loops.
	/// </summary>
	public enum LoopType { Restart, Yoyo }

	/// <summary>
	/// Only Fast is defined, unlike DOTween, which also offers FastBeyond360, WorldAxisAdd and
	/// LocalAxisAdd.
	/// </summary>
	public enum RotateMode { Fast }

	public abstract class Tween
	{
		internal float duration;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease easeType = Ease.OutQuad;
		internal bool autoKill = true;
		internal bool isIndependentUpdate;
		internal bool isPaused;
		internal bool isComplete;
		internal bool isKilled;
		internal bool isStarted;
		internal bool isNested;
		internal float position;
		internal TweenCallback onComplete;

		internal virtual float Duration { get { return duration; } }

		internal float FullDuration
		{
			get { return loops < 0 ? float.PositiveInfinity : Duration * loops; }
		}

		internal abstract void Startup();

		// time within one cycle, 0..Duration
		internal abstract void Evaluate(float time);

		internal void Register()
		{
			if (!isNested && !isKilled)
				DOTweenComponent.Add(this);
		}

		internal virtual void Kill()
		{
			isKilled = true;
			DOTweenComponent.Remove(this);
		}

		int LoopIndex(float pos, float d)
		{
			if (loops > 0 && pos >= d * loops)
				return loops - 1;
			return (int)(pos / d);
		}

		void EvaluateCycle(int loop, float time, float d)
		{
			Evaluate(loopType == LoopType.Yoyo && loop % 2 == 1 ? d - time : time);
		}

		internal void GotoPosition(float pos)
		{
			if (isKilled)
				return;
			if (!isStarted)
			{
				isStarted = true;
				Startup();
			}
			float d = Duration;
			if (d <= 0f)
			{
				position = pos;
				Evaluate(0f);
				return;
			}
			int oldLoop = LoopIndex(position, d);
			int newLoop = LoopIndex(pos, d);
			if (newLoop > oldLoop)
			{
				EvaluateCycle(oldLoop, d, d);
				EvaluateCycle(newLoop, 0f, d);
			}
			else if (newLoop < oldLoop)
			{
				EvaluateCycle(oldLoop, 0f, d);
			}
			position = pos;
			EvaluateCycle(newLoop, pos - newLoop * d, d);
		}

		internal void Tick(float dt)
		{
			float full = FullDuration;
			if (position + dt >= full)
			{
				GotoPosition(full);
				Complete();
			}
			else
			{
				GotoPosition(position + dt);
			}
		}

		internal void Complete()
		{
			if (isKilled)
				return;
			isComplete = true;
			if (onComplete != null)
				onComplete();
			if (autoKill && !isNested)
				Kill();
		}
	}

	public class Tweener : Tween
	{
		internal bool isFrom;
		internal bool isRelative;

		Func<Vector3> mGetter;
		Action<Vector3> mSetter;
		UnityEngine.Object mTarget;
		Vector3 mValue;
		Vector3 mStart;
		Vector3 mEnd;
		Vector3[] mPath;
		float[] mPathLengths;

		internal Tweener(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
		{
			mTarget = target;
			mGetter = getter;
			mSetter = setter;
			mValue = endValue;
			this.duration = duration;
			Register();
		}

		internal static Tweener Float(UnityEngine.Object target, Func<float> getter, Action<float> setter, float endValue, float duration)
		{
			return new Tweener(target, () => new Vector3(getter(), 0f, 0f), v => setter(v.x), new Vector3(endValue, 0f, 0f), duration);
		}

		internal static Tweener Path(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3[] waypoints, float duration)
		{
			Tweener t = new Tweener(target, getter, setter, Vector3.zero, duration);
			t.mPath = waypoints;
			return t;
		}

		internal override void Startup()
		{
			if (TargetLost())
				return;
			Vector3 current = mGetter();
			if (mPath != null)
			{
				Vector3[] points = new Vector3[mPath.Length + 1];
				points[0] = current;
				Array.Copy(mPath, 0, points, 1, mPath.Length);
				mPath = points;
				mPathLengths = new float[points.Length];
				for (int i = 1; i < points.Length; i++)
				{
					Vector3 d = points[i] - points[i - 1];
					mPathLengths[i] = mPathLengths[i - 1] + (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
				}
				return;
			}
			if (isFrom)
			{
				mStart = isRelative ? current + mValue : mValue;
				mEnd = current;
				mSetter(mStart);
			}
			else
			{
				mStart = current;
				mEnd = isRelative ? current + mValue : mValue;
			}
		}

		bool TargetLost()
		{
			if ((object)mTarget != null && mTarget == null)
			{
				Kill();
				return true;
			}
			return false;
		}

		internal override void Evaluate(float time)
		{
			if (TargetLost())
				return;
			float pct = EaseCurve.Evaluate(easeType, duration > 0f ? time / duration : 1f);
			if (mPath != null)
				mSetter(PathPoint(pct));
			else
				mSetter(mStart + (mEnd - mStart) * pct);
		}

		Vector3 PathPoint(float pct)
		{
			int last = mPath.Length - 1;
			float length = mPathLengths[last];
			if (length <= 0f)
				return mPath[last];
			float distance = Math.Max(0f, Math.Min(pct, 1f)) * length;
			int i = 1;
			while (i < last && mPathLengths[i] < distance)
				i++;
			float segment = mPathLengths[i] - mPathLengths[i - 1];
			float f = segment > 0f ? (distance - mPathLengths[i - 1]) / segment : 1f;
			return mPath[i - 1] + (mPath[i] - mPath[i - 1]) * f;
		}
	}

	public sealed class Sequence : Tween
	{
		List<Tween> mChildren = new List<Tween>();
		List<float> mStarts = new List<float>();
		float mPrevTime;

		internal Sequence()
		{
			easeType = Ease.Linear;
			Register();
		}

		public Sequence Insert(float atPosition, Tween t)
		{
			t.isNested = true;
			DOTweenComponent.Remove(t);
			int i = mStarts.Count;
			while (i > 0 && mStarts[i - 1] > atPosition)
				i--;
			mChildren.Insert(i, t);
			mStarts.Insert(i, atPosition);
			return this;
		}

		internal override float Duration
		{
			get
			{
				float d = 0f;
				for (int i = 0; i < mChildren.Count; i++)
					d = Math.Max(d, mStarts[i] + mChildren[i].FullDuration);
				return d;
			}
		}

		internal override void Startup()
		{
			mPrevTime = 0f;
		}

		internal override void Evaluate(float time)
		{
			if (time >= mPrevTime)
			{
				for (int i = 0; i < mChildren.Count; i++)
				{
					Tween c = mChildren[i];
					float start = mStarts[i];
					float full = c.FullDuration;
					if (time >= start && mPrevTime <= start + full)
						c.GotoPosition(Math.Min(time - start, full));
				}
			}
			else
			{
				for (int i = mChildren.Count - 1; i >= 0; i--)
				{
					Tween c = mChildren[i];
					float start = mStarts[i];
					if (c.isStarted && mPrevTime >= start && time <= start + c.FullDuration)
						c.GotoPosition(Math.Max(time - start, 0f));
				}
			}
			mPrevTime = time;
		}

		internal override void Kill()
		{
			base.Kill();
			foreach (Tween c in mChildren)
				c.Kill();
		}
	}
}
