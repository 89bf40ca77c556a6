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
			return Tweener.Float(null, () => getter().a, a =>
			{
				Color c = getter();
				c.a = a;
				setter(c);
			}, endValue, duration);
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMoveY(this Transform target, float endValue, float duration)
		{
			return Tweener.Float(target, () => target.position.y, y =>
			{
				Vector3 p = target.position;
				p.y = y;
				target.position = p;
			}, endValue, duration);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			return Tweener.Float(target, () => target.localPosition.x, x =>
			{
				Vector3 p = target.localPosition;
				p.x = x;
				target.localPosition = p;
			}, endValue, duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			return Tweener.Float(target, () => target.localPosition.y, y =>
			{
				Vector3 p = target.localPosition;
				p.y = y;
				target.localPosition = p;
			}, endValue, duration);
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
			// The mode argument is ignored and endValue.x and y are dropped, unlike DOTween, which
			// honours RotateMode and all three Euler angles.
			return Tweener.Float(target, () =>
			{
				Quaternion q = target.localRotation;
				return (float)(2.0 * System.Math.Atan2(q.z, q.w) * 180.0 / System.Math.PI);
			}, z => target.localRotation = Quaternion.AngleAxis(z, Vector3.forward), endValue.z, duration);
		}

		public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration)
		{
			return Tweener.Path(target, () => target.localPosition, v => target.localPosition = v, path, duration);
		}
	}
}
