// Stand-in for the Unity engine: Object with Unity's null rules, Instantiate, Destroy and DontDestroyOnLoad.
using System;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceId;
		[NonSerialized] internal int instanceId = --nextInstanceId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName = "";

		public string name { get => GetName(); set => SetName(value); }
		internal virtual string GetName() => objectName;
		internal virtual void SetName(string value) => objectName = value;

		public int GetInstanceID() => instanceId;
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override int GetHashCode() => instanceId;
		public override bool Equals(object other) => other is Object o ? this == o : other == null && IsDead(this);

		static bool IsDead(Object o) => ReferenceEquals(o, null) || o.destroyed;

		public static bool operator ==(Object x, Object y)
		{
			if (ReferenceEquals(x, y)) return true;
			if (IsDead(x) && IsDead(y)) return true;
			return false;
		}

		public static bool operator !=(Object x, Object y) => !(x == y);
		public static implicit operator bool(Object exists) => !IsDead(exists);

		public static T Instantiate<T>(T original) where T : Object => Cloner.Clone(original, null, null, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Clone(original, parent, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Cloner.Clone(original, null, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Cloner.Clone(original, parent, position, rotation);

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (obj) EngineHost.destroyQueue.Add((obj, Time.time + t));
		}

		public static void DestroyImmediate(Object obj) => EngineHost.DestroyNow(obj);

		/// <summary>
		/// Given an object under a parent, this stub keeps that object's root across scene loads,
		/// while Unity only warns that DontDestroyOnLoad works for root objects and their
		/// components.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if (g) g.transform.root.gameObject.keep = true;
		}
	}
}
