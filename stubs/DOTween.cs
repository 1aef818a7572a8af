// Stand-in for DOTween (DG.Tweening): a small working tween engine, written from its callers in the
// game's scripts and holding only the members they call. Tweens advance on the frame loop's time
// (UnityEngine.Engine.Run).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate void TweenCallback<T>(T value);

	/// <summary>
	/// Flash goes out to the end value and back, then closes on the end value.
	/// </summary>
	public enum Ease { Linear, Flash }

	public enum PathType { Linear }

	public enum PathMode { Full3D }

	/// <summary>
	/// Plays at once. At its end it calls OnComplete once and is killed.
	/// </summary>
	public class Tween
	{
		internal readonly Component target;
		internal float duration, elapsed;
		internal bool playing = true, killed;
		internal Ease ease;
		internal TweenCallback onComplete;
		internal TweenCallback<int> onWaypointChange;

		internal Tween(Component target, float duration)
		{
			this.target = target;
			this.duration = duration;
			DOTween.tweens.Add(this);
		}

		/// <summary>
		/// Sets the target as it stands elapsed seconds after the start.
		/// </summary>
		internal virtual void Apply()
		{
		}

		internal void Advance(float deltaTime)
		{
			elapsed = Math.Min(elapsed + deltaTime, duration);
			Apply();
			if(elapsed >= duration && !killed)
			{
				killed = true;
				if(onComplete != null)
				{
					onComplete();
				}
			}
		}
	}

	public class Tweener : Tween
	{
		readonly Action<float> setter;

		/// <summary>
		/// setter takes the eased progress, 0 at the start and 1 at the end.
		/// </summary>
		internal Tweener(Component target, float duration, Action<float> setter) : base(target, duration)
		{
			this.setter = setter;
		}

		internal override void Apply()
		{
			float t = duration > 0 ? elapsed / duration : 1;
			setter(ease == Ease.Flash && t < 1 ? 1 - Math.Abs(1 - 2 * t) : t);
		}
	}

	/// <summary>
	/// Waits its intervals and calls each callback at its place.
	/// </summary>
	public class Sequence : Tween
	{
		readonly List<KeyValuePair<float, TweenCallback>> callbacks = new List<KeyValuePair<float, TweenCallback>>();
		int called;

		internal Sequence() : base(null, 0)
		{
		}

		internal override void Apply()
		{
			while(!killed && called < callbacks.Count && callbacks[called].Key <= elapsed)
			{
				callbacks[called++].Value();
			}
		}

		public Sequence AppendInterval(float interval)
		{
			duration += interval;
			return this;
		}

		public Sequence AppendCallback(TweenCallback callback)
		{
			callbacks.Add(new KeyValuePair<float, TweenCallback>(duration, callback));
			return this;
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tween> tweens = new List<Tween>();

		public static Sequence Sequence()
		{
			return new Sequence();
		}

		/// <summary>
		/// Called by the frame loop. A tween whose target's object has ended is killed. Tweens that
		/// a callback starts begin with the next frame.
		/// </summary>
		internal static void Update(float deltaTime)
		{
			foreach(Tween t in tweens.ToList())
			{
				if((object)t.target != null && t.target.Destroyed)
				{
					t.killed = true;
				}
				if(!t.killed && t.playing)
				{
					t.Advance(deltaTime);
				}
			}
			tweens.RemoveAll(t => t.killed);
		}
	}

	/// <summary>
	/// Kill, Play and Pause on a tween that is still null do nothing.
	/// </summary>
	public static class TweenExtensions
	{
		/// <summary>
		/// Stops the tween where it is; with complete it is first taken to its end.
		/// </summary>
		public static void Kill(this Tween t, bool complete = false)
		{
			if(t == null || t.killed)
			{
				return;
			}
			if(complete)
			{
				t.Advance(t.duration);
			}
			t.killed = true;
		}

		public static void Play(this Tween t)
		{
			if(t != null)
			{
				t.playing = true;
			}
		}

		public static void Pause(this Tween t)
		{
			if(t != null)
			{
				t.playing = false;
			}
		}

		public static bool IsPlaying(this Tween t)
		{
			return t != null && t.playing && !t.killed;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween
		{
			t.onWaypointChange = action;
			return t;
		}
	}

	/// <summary>
	/// Each tween moves its target from the value it has now to the end value.
	/// </summary>
	public static class ShortcutExtensions
	{
		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			float start = target.alpha;
			return new Tweener(target, duration, p => target.alpha = start + (endValue - start) * p);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration)
		{
			float start = target.position.x;
			return new Tweener(target, duration, p => target.position = new Vector3(start + (endValue - start) * p, target.position.y, target.position.z));
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = target.localScale;
			return new Tweener(target, duration, p => target.localScale = start + (endValue - start) * p);
		}

		/// <summary>
		/// Reaches endValue in numJumps arcs of jumpPower height.
		/// </summary>
		public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
		{
			Vector3 start = target.position;
			return new Tweener(target, duration, p => target.position = start + (endValue - start) * p + new Vector3(0, jumpPower * Math.Abs((float)Math.Sin(Math.PI * p * numJumps)), 0));
		}

		/// <summary>
		/// Swings localEulerAngles vibrato times, the first by punch, each next one smaller and the
		/// other way, back-swings scaled by elasticity, and settles where it started.
		/// </summary>
		public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
		{
			Vector3 start = target.localEulerAngles;
			int swings = Math.Max(vibrato, 1);
			return new Tweener(target, duration, p =>
			{
				float s = p * swings;
				int k = Math.Min((int)s, swings - 1);
				float size = p < 1 ? (1 - (float)k / swings) * (k % 2 == 0 ? 1 : -elasticity) * (float)Math.Sin(Math.PI * (s - k)) : 0;
				target.localEulerAngles = start + punch * size;
			});
		}

		/// <summary>
		/// Goes from where the target stands through the nodes in order, at a constant speed. At the
		/// start and at each node it passes, OnWaypointChange gets the index of the node it now
		/// heads for.
		/// </summary>
		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
		{
			Vector3[] points = new[] { target.position }.Concat(path).ToArray();
			float[] at = new float[path.Length];
			for(int i = 0; i < path.Length; i++)
			{
				at[i] = (i > 0 ? at[i - 1] : 0) + Vector3.Distance(points[i], points[i + 1]);
			}
			int heading = -1;
			Tweener tween = null;
			tween = new Tweener(target, duration, p =>
			{
				float d = p * at[path.Length - 1];
				int n = 0;
				while(n < path.Length - 1 && at[n] < d)
				{
					n++;
				}
				float from = n > 0 ? at[n - 1] : 0;
				target.position = at[n] > from ? points[n] + (points[n + 1] - points[n]) * ((d - from) / (at[n] - from)) : points[n + 1];
				while(heading < path.Length && (heading < 0 || at[heading] <= d))
				{
					heading++;
					if(tween.onWaypointChange != null)
					{
						tween.onWaypointChange(heading);
					}
				}
			});
			return tween;
		}
	}
}
