// Stand-in for the HOTween tween library (Holoville.HOTween), which is not here: a small working
// replacement with only what src/ calls. Its tweens run on the engine stand-in's clock.
using UnityEngine;
using System.Collections;

namespace Holoville.HOTween.Core {

	public class TweenDelegate {
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween {

	using Holoville.HOTween.Core;

	public enum EaseType { EaseOutQuart, EaseInOutBounce }

	public class TweenParms {
		internal string prop;
		internal Vector3 value;
		internal bool relative;
		internal EaseType ease;
		internal TweenDelegate.TweenCallback complete;

		public TweenParms Prop(string name, Vector3 end, bool isRelative) { prop = name; value = end; relative = isRelative; return this; }
		public TweenParms Ease(EaseType type) { ease = type; return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallback callback) { complete = callback; return this; }
	}

	public static class HOTween {

		// Moves the named property ("position", "localScale" or "rotation") to its end value over
		// the duration, eased, and calls OnComplete once at the end.
		public static void To(Transform target, float duration, TweenParms p)
		{
			Engine.run(null, tween(target, duration, p, 0, 0));
		}

		// Swings the property about its start toward the end value, amplitude times that far, once a
		// period, dying away to the start over the duration.
		public static void Shake(Transform target, float duration, TweenParms p, float amplitude, float period)
		{
			Engine.run(null, tween(target, duration, p, amplitude, period));
		}

		static IEnumerator tween(Transform t, float duration, TweenParms p, float amplitude, float period)
		{
			Vector3 from = get(t, p.prop);
			Vector3 to = p.relative ? from + p.value : p.value;
			float start = Time.time;
			while (true)
			{
				float k = System.Math.Min(1, (Time.time - start) / duration);
				float swing = (float)System.Math.Sin(2 * System.Math.PI * (Time.time - start) / period);
				set(t, p.prop, Vector3.LerpUnclamped(from, to, period == 0 ? ease(p.ease, k) : amplitude * swing * (1 - ease(p.ease, k))));
				if (k == 1) break;
				yield return null;
			}
			if (p.complete != null) p.complete();
		}

		static float ease(EaseType type, float k)
		{
			if (type == EaseType.EaseOutQuart) return 1 - (1 - k) * (1 - k) * (1 - k) * (1 - k);
			return k < .5f ? (1 - bounce(1 - 2 * k)) / 2 : (1 + bounce(2 * k - 1)) / 2;
		}

		// The bounce at the end of an ease: from 0 to 1 in four falling hops.
		static float bounce(float k)
		{
			if (k < 1 / 2.75f) return 7.5625f * k * k;
			if (k < 2 / 2.75f) { k -= 1.5f / 2.75f; return 7.5625f * k * k + .75f; }
			if (k < 2.5f / 2.75f) { k -= 2.25f / 2.75f; return 7.5625f * k * k + .9375f; }
			k -= 2.625f / 2.75f;
			return 7.5625f * k * k + .984375f;
		}

		static Vector3 get(Transform t, string prop)
		{
			return prop == "position" ? t.position : prop == "localScale" ? t.localScale : t.rotation.eulerAngles;
		}

		static void set(Transform t, string prop, Vector3 v)
		{
			if (prop == "position") t.position = v;
			else if (prop == "localScale") t.localScale = v;
			else t.rotation = new Quaternion { eulerAngles = v };
		}
	}
}
