// Stand-in for the Unity engine: Camera (orthographic), 2D colliders and Physics2D.Raycast at a point,
// Animator (parameters, states, normalizedTime, clip events from the host), Animation, ParticleSystem, AudioSource.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				foreach (GameObject g in EngineHost.objects)
					if (g.InScene && g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
				return null;
			}
		}

		float UnitsPerPixel => 2f * orthographicSize / Screen.height;

		/// <summary>
		/// Only an orthographic camera facing along +z is modelled here, unlike Unity: rotation and
		/// perspective projection are ignored, so position.z just adds to the camera's z.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x - Screen.width / 2f) * UnitsPerPixel, p.y + (position.y - Screen.height / 2f) * UnitsPerPixel, p.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Vector3((position.x - p.x) / UnitsPerPixel + Screen.width / 2f, (position.y - p.y) / UnitsPerPixel + Screen.height / 2f, position.z - p.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 s = WorldToScreenPoint(position);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}

		public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0.3f)), new Vector3(0, 0, 1));
	}

	public abstract class Collider2D : Behaviour
	{
		internal Vector3 Center => transform.position;
		public abstract Bounds bounds { get; }
		internal abstract bool Contains(Vector2 point);
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(Center, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
			}
		}

		/// <summary>
		/// Tests an axis-aligned box around the position, unlike Unity's BoxCollider2D: the
		/// transform's rotation is ignored and this stub has no offset.
		/// </summary>
		internal override bool Contains(Vector2 point)
		{
			Bounds b = bounds;
			return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
		}
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
		public override Bounds bounds => new Bounds(Center, new Vector3(WorldRadius * 2, WorldRadius * 2, 0));
		internal override bool Contains(Vector2 point) => Vector2.Distance(point, Center) <= WorldRadius;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public Transform transform => collider != null ? collider.transform : null;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public static class Physics2D
	{
		// A ray at a point (direction zero, as the game casts it): the collider holding the point nearest the camera.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			Collider2D best = null;
			foreach (GameObject g in EngineHost.objects)
				if (g.InScene && g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is Collider2D col && col.enabled && col.Contains(origin) && (best == null || col.transform.position.z < best.transform.position.z))
							best = col;
			return new RaycastHit2D { collider = best, point = origin };
		}
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime { get; internal set; }
	}

	public class Animator : Behaviour
	{
		[NonSerialized] internal List<(string key, float time, string method, object arg)> clipEvents = new List<(string, float, string, object)>();
		[NonSerialized] readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
		[NonSerialized] float stateStart;

		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return (int)~crc;
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(StringToHash(stateName), layer, normalizedTime);
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
			=> Restart(float.IsInfinity(normalizedTime) ? 0 : normalizedTime, key => !key.Contains("=") && StringToHash(key) == stateNameHash);

		public void SetTrigger(string name) => SetTrigger(StringToHash(name));
		public void SetTrigger(int id) => Restart(0, key => !key.Contains("=") && StringToHash(key) == id);
		public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
		public void SetBool(int id, bool value) => SetParameter(id, value, value ? "true" : "false");
		public bool GetBool(string name) => isActiveAndEnabled && parameters.TryGetValue(StringToHash(name), out object v) && (bool)v;
		public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
		public void SetInteger(int id, int value) => SetParameter(id, value, value.ToString());

		/// <summary>
		/// Gives the seconds since the state last restarted and ignores the layer, unlike Unity,
		/// whose normalizedTime is a fraction of the clip length; 0.5 s into a 2 s clip gives 0.5
		/// here but 0.25 in Unity.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { normalizedTime = Time.time - stateStart };

		void SetParameter(int id, object value, string text)
		{
			if (parameters.TryGetValue(id, out object old) && old.Equals(value)) return;
			parameters[id] = value;
			Restart(0, key => key.IndexOf('=') is int i && i > 0 && StringToHash(key.Substring(0, i)) == id && key.Substring(i + 1) == text);
		}

		void Restart(float normalizedTime, Predicate<string> matches)
		{
			stateStart = Time.time - normalizedTime;
			if (!live) return;
			foreach (var e in clipEvents)
				if (e.time >= normalizedTime && matches(e.key))
					EngineHost.animationEvents.Add((this, e.method, e.arg, stateStart + e.time));
		}

		internal override void EngineEnable() => Restart(0, key => key == "");
		internal override void EngineDisable() => EngineHost.animationEvents.RemoveAll(e => e.animator == (object)this);
	}

	public sealed class Animation : Behaviour
	{
		public bool Play() => isActiveAndEnabled;
		public bool Play(string animation) => isActiveAndEnabled;
	}

	public sealed class ParticleSystem : Component
	{
		[NonSerialized] bool playing;
		public bool isPlaying => playing && gameObject.activeInHierarchy;

		public void Play() => Play(true);
		public void Play(bool withChildren)
		{
			if (gameObject.activeInHierarchy) playing = true;
			if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Play(false);
		}

		public void Stop() => Stop(true);
		public void Stop(bool withChildren)
		{
			playing = false;
			if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) p.Stop(false);
		}

		internal override void EngineDisable() => playing = false;
	}

	public sealed class AudioSource : Behaviour
	{
		[NonSerialized] bool playing;

		public bool isPlaying => playing && live;

		/// <summary>
		/// Only logs the sound, unlike Unity, which plays it; no clip ever ends here, so isPlaying
		/// stays true until Stop or disable.
		/// </summary>
		public void Play()
		{
			if (!isActiveAndEnabled) return;
			playing = true;
			EngineHost.Log("Sound: " + name);
		}

		public void Stop() => playing = false;
		internal override void EngineDisable() => playing = false;
	}
}
