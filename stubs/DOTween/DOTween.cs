// Replacement for DOTween: the DOTween entry points and the Transform shortcuts
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
	public static class DOTween
	{
		public static Sequence Sequence()
		{
			return new Sequence();
		}

		public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			return new Tweener(null, () => new Vector3(getter().a, 0f, 0f), v =>
			{
				Color c = getter();
				c.a = v.x;
				setter(c);
			}, new Vector3(endValue, 0f, 0f), duration);
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMoveY(this Transform target, float endValue, float duration)
		{
			return new Tweener(target, () => new Vector3(target.position.y, 0f, 0f), v =>
			{
				Vector3 p = target.position;
				p.y = v.x;
				target.position = p;
			}, new Vector3(endValue, 0f, 0f), duration);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			return new Tweener(target, () => new Vector3(target.localPosition.x, 0f, 0f), v =>
			{
				Vector3 p = target.localPosition;
				p.x = v.x;
				target.localPosition = p;
			}, new Vector3(endValue, 0f, 0f), duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			return new Tweener(target, () => new Vector3(target.localPosition.y, 0f, 0f), v =>
			{
				Vector3 p = target.localPosition;
				p.y = v.x;
				target.localPosition = p;
			}, new Vector3(endValue, 0f, 0f), duration);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration);
		}

		// rotates about the local z axis (the only axis a 2D scene turns on)
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Tweener.Angle(target, () =>
			{
				Quaternion q = target.localRotation;
				return new Vector3(0f, 0f, (float)(2.0 * System.Math.Atan2(q.z, q.w) * 180.0 / System.Math.PI));
			}, v => target.localRotation = Quaternion.AngleAxis(v.z, Vector3.forward), endValue, duration);
		}

		public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration)
		{
			return Tweener.Path(target, () => target.localPosition, v => target.localPosition = v, path, duration);
		}
	}
}
