// Replacement for DOTween: the Ease types and their curves
namespace DG.Tweening
{
	/// <summary>
	/// Only a few eases are defined here, unlike DOTween, whose enum has many more.
	/// </summary>
	public enum Ease
	{
		Unset,
		Linear,
		InQuad, OutQuad, InOutQuad,
		InBack, OutBack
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
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InQuad: return t * t;
				case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
				case Ease.InBack: return t * t * ((Overshoot + 1f) * t - Overshoot);
				case Ease.OutBack: t -= 1f; return t * t * ((Overshoot + 1f) * t + Overshoot) + 1f;
				default: return 1f - (1f - t) * (1f - t);
			}
		}
	}
}
