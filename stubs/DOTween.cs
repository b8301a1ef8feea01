// Stand-in for DOTween (DG.Tweening): value, transform and colour tweens driven by the engine's frames
// (Engine.Tick with the scaled Time.deltaTime), sequences, eases, loops, ids and completion callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening.Plugins.Options
{
	// Plug-in options of a tweener; the stand-in's plug-ins take none (the game's scripts import the namespace).
	public struct NoOptions
	{
	}
}

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	// Reads the start value when it first plays, then sets at(start, end, easedFraction) on every step.
	public class TweenerCore<T1, T2> : Tweener
	{
		readonly DOGetter<T1> _get;
		readonly DOSetter<T1> _set;
		readonly T2 _end;
		readonly Func<T1, T2, float, T1> _at;
		T1 _start;

		internal TweenerCore(DOGetter<T1> get, DOSetter<T1> set, T2 end, float duration, Func<T1, T2, float, T1> at)
		{
			_get = get;
			_set = set;
			_end = end;
			_at = at;
			this.duration = duration;
			DOTween.Add(this);
		}

		internal override void Startup()
		{
			_start = _get();
		}

		internal override void Render(float f)
		{
			_set(_at(_start, _end, f));
		}
	}
}

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Linear, OutQuad, InOutSine, InOutCubic, InElastic, InOutBounce }
	public enum LoopType { Restart, Yoyo }
	public enum RotateMode { Fast }

	public abstract class Tween
	{
		internal object id;
		internal UnityEngine.Object target;
		internal float duration, elapsed;
		internal int loops = 1, loop;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;
		bool _started;

		internal float Full { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }
		internal virtual bool Dead { get { return (object)target != null && target == null; } }
		internal virtual void Startup() { }
		internal abstract void Render(float f);

		// Shows the state at e seconds from the start (loops included); passing a loop's end shows that end
		// first, then the next loop's start, so sequences rewind their children in order.
		internal void Seek(float e)
		{
			if (!_started)
			{
				_started = true;
				Startup();
			}
			int l = duration > 0 ? (int)(loops < 0 ? e / duration : Math.Min(e / duration, loops - 1)) : 0;
			if (l < loop)
				loop = l;
			while (loop < l)
			{
				Show(duration, loop);
				Show(0, ++loop);
			}
			Show(e - l * duration, l);
		}

		void Show(float p, int l)
		{
			float f = duration > 0 ? Math.Clamp(p / duration, 0, 1) : 1;
			Render(Eval(ease, loopType == LoopType.Yoyo && l % 2 == 1 ? 1 - f : f));
		}

		static float Eval(Ease e, float t)
		{
			switch (e)
			{
				case Ease.OutQuad:
					return -t * (t - 2);
				case Ease.InOutSine:
					return -0.5f * (MathF.Cos(MathF.PI * t) - 1);
				case Ease.InOutCubic:
					return t < 0.5f ? 4 * t * t * t : 1 + 4 * (t - 1) * (t - 1) * (t - 1);
				case Ease.InElastic:
					return t <= 0 || t >= 1 ? t : -MathF.Pow(2, 10 * (t - 1)) * MathF.Sin((t - 1.075f) * 2 * MathF.PI / 0.3f);
				case Ease.InOutBounce:
					return t < 0.5f ? 0.5f - 0.5f * OutBounce(1 - 2 * t) : 0.5f + 0.5f * OutBounce(2 * t - 1);
			}
			return t;
		}

		static float OutBounce(float t)
		{
			if (t < 1 / 2.75f)
				return 7.5625f * t * t;
			if (t < 2 / 2.75f)
				return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
			if (t < 2.5f / 2.75f)
				return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
			return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
		}
	}

	public abstract class Tweener : Tween
	{
	}

	// A timeline of tweens; its ease and loops act on the whole timeline.
	public sealed class Sequence : Tween
	{
		readonly List<KeyValuePair<float, Tween>> _items = new List<KeyValuePair<float, Tween>>();
		float _last, _lastStart;

		internal Sequence()
		{
			ease = Ease.Linear;
			DOTween.Add(this);
		}

		internal override bool Dead { get { return _items.Exists(i => i.Value.Dead); } }

		public Sequence Append(Tween t) { return Add(duration, t); }
		public Sequence Join(Tween t) { return Add(_lastStart, t); }

		Sequence Add(float at, Tween t)
		{
			DOTween.Remove(t);
			_items.Add(new KeyValuePair<float, Tween>(at, t));
			_lastStart = at;
			duration = Math.Max(duration, at + t.Full);
			return this;
		}

		// Moves each child to its own time; backwards in reverse order so earlier children set the start.
		internal override void Render(float f)
		{
			float q = f * duration;
			bool back = q < _last;
			for (int n = _items.Count, i = 0; i < n; i++)
			{
				var item = _items[back ? n - 1 - i : i];
				float e = Math.Clamp(q - item.Key, 0, item.Value.Full);
				if (e != item.Value.elapsed)
				{
					item.Value.elapsed = e;
					item.Value.Seek(e);
				}
			}
			_last = q;
		}
	}

	public static class DOTween
	{
		static readonly List<Tween> _active = new List<Tween>();

		static DOTween()
		{
			Engine.Tick += Update;
		}

		internal static void Add(Tween t) { _active.Add(t); }
		internal static void Remove(Tween t) { _active.Remove(t); }

		static void Update()
		{
			foreach (var t in _active.ToArray())
				if (_active.Contains(t))
				{
					if (t.Dead)
					{
						_active.Remove(t);
						continue;
					}
					t.elapsed += Time.deltaTime;
					// sums of frame steps fall a hair short of whole seconds
					bool end = t.elapsed >= t.Full - 1e-4f;
					t.Seek(end ? t.Full : t.elapsed);
					if (end)
					{
						_active.Remove(t);
						t.onComplete?.Invoke();
					}
				}
		}

		public static void Kill(object id, bool complete = false)
		{
			// The complete argument is ignored, so killed tweens stop where they are and their
			// OnComplete callbacks never run, whereas DOTween's Kill with complete true first
			// sends each tween to its end and fires its callback. Only ids are matched here, while
			// DOTween's Kill also accepts a target object and kills the tweens on it.
			_active.RemoveAll(t => Equals(t.id, id));
		}

		public static Sequence Sequence() { return new Sequence(); }
		// Host only: drops every tween, for a fresh start.
		public static void Clear() { _active.Clear(); }

		public static TweenerCore<float, float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return new TweenerCore<float, float>(getter, setter, endValue, duration, (a, b, f) => a + (b - a) * f);
		}

		public static TweenerCore<Vector2, Vector2> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
		{
			return new TweenerCore<Vector2, Vector2>(getter, setter, endValue, duration, (a, b, f) => a + (b - a) * f);
		}

		public static TweenerCore<Vector3, Vector3> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return new TweenerCore<Vector3, Vector3>(getter, setter, endValue, duration, (a, b, f) => a + (b - a) * f);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			t.loops = loops;
			t.loopType = loopType;
			return t;
		}

		public static T SetId<T>(this T t, object id) where T : Tween
		{
			t.id = id;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		static T On<T>(this T t, UnityEngine.Object target) where T : Tween
		{
			t.target = target;
			return t;
		}

		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
		{
			return DOTween.To(() => t.position, v => t.position = v, endValue, duration).On(t);
		}

		/// <summary>
		/// The snapping argument is ignored, so the x value keeps its fractions; in DOTween,
		/// snapping true rounds the tweened values to whole numbers.
		/// </summary>
		public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
		{
			return DOTween.To(() => t.position.x, v => t.position = new Vector3(v, t.position.y, t.position.z), endValue, duration).On(t);
		}

		/// <summary>
		/// As in DOMoveX, snapping is ignored here, unlike DOTween, which rounds to whole numbers
		/// when it is true.
		/// </summary>
		public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping)
		{
			return DOTween.To(() => t.position.y, v => t.position = new Vector3(t.position.x, v, t.position.z), endValue, duration).On(t);
		}

		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
		{
			return DOTween.To(() => t.localScale, v => t.localScale = v, endValue, duration).On(t);
		}

		public static Tweener DOScaleX(this Transform t, float endValue, float duration)
		{
			return DOTween.To(() => t.localScale.x, v => t.localScale = new Vector3(v, t.localScale.y, t.localScale.z), endValue, duration).On(t);
		}

		public static Tweener DOScaleY(this Transform t, float endValue, float duration)
		{
			return DOTween.To(() => t.localScale.y, v => t.localScale = new Vector3(t.localScale.x, v, t.localScale.z), endValue, duration).On(t);
		}

		// Fast: each Euler angle turns the short way (at most 180 degrees).
		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return new TweenerCore<Vector3, Vector3>(() => t.eulerAngles, v => t.rotation = Quaternion.Euler(v), endValue, duration,
				(a, b, f) => a + new Vector3(Short(b.x - a.x), Short(b.y - a.y), Short(b.z - a.z)) * f).On(t);
		}

		static float Short(float a)
		{
			a %= 360;
			return a > 180 ? a - 360 : a < -180 ? a + 360 : a;
		}

		/// <summary>
		/// Snapping is ignored here as well, so the shaken position is never rounded to whole
		/// numbers as DOTween does when snapping is true.
		/// </summary>
		public static Tweener DOShakePosition(this Transform t, float duration, float strength, int vibrato, float randomness, bool snapping)
		{
			return Shake(() => t.localPosition, v => t.localPosition = v, duration, strength, vibrato, randomness).On(t);
		}

		public static Tweener DOShakeScale(this Transform t, float duration, float strength, int vibrato = 10, float randomness = 90)
		{
			return Shake(() => t.localScale, v => t.localScale = v, duration, strength, vibrato, randomness).On(t);
		}

		// vibrato offsets a second, each turned about half a turn (give or take randomness degrees) from the
		// last and shrinking to nothing; the value walks through them and ends back at its start.
		static Tweener Shake(DOGetter<Vector3> get, DOSetter<Vector3> set, float duration, float strength, int vibrato, float randomness)
		{
			int n = Math.Max(2, (int)(vibrato * duration));
			var points = new Vector3[n];
			float angle = UnityEngine.Random.Range(0f, 360f);
			for (int i = 0; i < n - 1; i++)
			{
				angle += 180 + UnityEngine.Random.Range(-randomness, randomness);
				float r = angle * MathF.PI / 180;
				points[i] = new Vector3(MathF.Cos(r), MathF.Sin(r), 0) * (strength * (n - 1 - i) / (n - 1));
			}
			return new TweenerCore<Vector3, Vector3[]>(get, set, points, duration, (a, p, f) =>
			{
				float x = f * p.Length;
				int i = Math.Min((int)x, p.Length - 1);
				Vector3 from = i == 0 ? Vector3.zero : p[i - 1];
				return a + from + (p[i] - from) * (x - i);
			}).SetEase(Ease.Linear);
		}

		public static Tweener DOColor(this Image target, Color endValue, float duration)
		{
			return ColorTo(() => target.color, c => target.color = c, endValue, duration).On(target);
		}

		public static Tweener DOColor(this Material target, Color endValue, float duration)
		{
			return ColorTo(() => target.color, c => target.color = c, endValue, duration).On(target);
		}

		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			return DOTween.To(() => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration).On(target);
		}

		static Tweener ColorTo(DOGetter<Color> get, DOSetter<Color> set, Color end, float duration)
		{
			return new TweenerCore<Color, Color>(get, set, end, duration,
				(a, b, f) => new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f));
		}
	}
}
