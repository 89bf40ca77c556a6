// Replacement for DOTween: the Ease types and their curves
using System;

namespace DG.Tweening
{
	public enum Ease
	{
		Unset,
		Linear,
		InSine, OutSine, InOutSine,
		InQuad, OutQuad, InOutQuad,
		InCubic, OutCubic, InOutCubic,
		InBack, OutBack, InOutBack,
		OutBounce
	}

	static class EaseCurve
	{
		const float Overshoot = 1.70158f;

		internal static float Evaluate(Ease ease, float t)
		{
			if (t <= 0f)
				return 0f;
			if (t >= 1f)
				return 1f;
			float s;
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI * 0.5);
				case Ease.OutSine: return (float)Math.Sin(t * Math.PI * 0.5);
				case Ease.InOutSine: return 0.5f - 0.5f * (float)Math.Cos(t * Math.PI);
				case Ease.InQuad: return t * t;
				case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: t -= 1f; return t * t * t + 1f;
				case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
				case Ease.InBack: return t * t * ((Overshoot + 1f) * t - Overshoot);
				case Ease.OutBack: t -= 1f; return t * t * ((Overshoot + 1f) * t + Overshoot) + 1f;
				case Ease.InOutBack:
					s = Overshoot * 1.525f;
					t *= 2f;
					if (t < 1f)
						return 0.5f * t * t * ((s + 1f) * t - s);
					t -= 2f;
					return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
				case Ease.OutBounce:
					if (t < 1f / 2.75f)
						return 7.5625f * t * t;
					if (t < 2f / 2.75f)
					{
						t -= 1.5f / 2.75f;
						return 7.5625f * t * t + 0.75f;
					}
					if (t < 2.5f / 2.75f)
					{
						t -= 2.25f / 2.75f;
						return 7.5625f * t * t + 0.9375f;
					}
					t -= 2.625f / 2.75f;
					return 7.5625f * t * t + 0.984375f;
				default: return 1f - (1f - t) * (1f - t);
			}
		}
	}
}
