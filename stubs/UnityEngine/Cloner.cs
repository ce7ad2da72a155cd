// Stand-in for the Unity engine: Instantiate's deep copy. Serialized fields are copied (public or [SerializeField]
// fields of the game's types, all but [NonSerialized] fields of the engine's), and references to objects inside
// the copied hierarchy, also inside [Serializable] classes, lists and arrays, point at their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		static readonly object Skip = new object();
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				// Objects outside a hierarchy get a shallow memberwise copy with a new instance ID
				// in this stub; Unity copies their serialized fields.
				Object bare = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				bare.instanceId = new Object().instanceId;
				return (T)bare;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy;
			EngineHost.buildDepth++;
			try
			{
				copy = CopyTree(source, map);
				copy.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), typeof(Component), map, 0);
				if (parent != null) copy.transform.SetParent(parent, false);
				if (position.HasValue) copy.transform.position = position.Value;
				if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			}
			finally { EngineHost.buildDepth--; }
			EngineHost.WakePending();
			return (T)map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			g.tag = source.tag;
			g.active = source.active;
			Transform t = g.transform;
			t.CopyFrom(source.transform);
			map[source] = g;
			map[source.transform] = t;
			foreach (Component c in source.components)
				if (!(c is Transform)) map[c] = g.Attach((Component)Activator.CreateInstance(c.GetType(), true));
			foreach (Transform child in source.transform.children)
			{
				Transform childCopy = CopyTree(child.gameObject, map).transform;
				childCopy.parentTransform = t;
				t.children.Add(childCopy);
			}
			return g;
		}

		static bool IsEngine(Type t) => t.Assembly == typeof(Object).Assembly;

		static void CopyFields(object source, object target, Type type, Type stop, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
			{
				bool engine = IsEngine(t);
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					object value = CopyValue(f.GetValue(source), f.FieldType, engine, map, depth);
					if (value != Skip) f.SetValue(target, value);
				}
			}
		}

		static object CopyValue(object value, Type type, bool engine, Dictionary<Object, Object> map, int depth)
		{
			// A null field of a [Serializable] class stays null in this stub, where Unity's copy
			// gives it a new instance.
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
			Type actual = value.GetType();
			if (actual.IsPrimitive || actual.IsEnum || value is string || value is decimal) return value;
			if (value is Delegate) return engine ? value : Skip;
			if (depth > 10) return Skip;
			if (actual.IsArray)
			{
				Array source = (Array)value;
				Array array = Array.CreateInstance(actual.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					object element = CopyValue(source.GetValue(i), actual.GetElementType(), engine, map, depth + 1);
					if (element == Skip) return Skip;
					array.SetValue(element, i);
				}
				return array;
			}
			if (actual.IsGenericType && actual.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(actual);
				foreach (object item in (IList)value)
				{
					object element = CopyValue(item, actual.GetGenericArguments()[0], engine, map, depth + 1);
					if (element == Skip) return Skip;
					list.Add(element);
				}
				return list;
			}
			if (actual.IsValueType && IsEngine(actual)) return value;
			if ((actual.IsDefined(typeof(SerializableAttribute), false) && actual.Assembly != typeof(object).Assembly) || IsEngine(actual))
			{
				// The copy keeps the value's runtime type in this stub; without
				// [SerializeReference], Unity's serializer uses the field's declared type.
				object copy = actual.IsValueType ? value : actual.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(actual, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(actual);
				CopyFields(value, copy, actual, null, map, depth + 1);
				return copy;
			}
			return engine ? value : Skip;
		}
	}
}
