// Stand-in for the Unity engine: GameObject (components, activation, lookups, SendMessage).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool active = true, isAsset, keep;
		[NonSerialized] string tagName = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			isAsset = EngineHost.assetDepth > 0;
			bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
			Attach(rect ? new RectTransform() : new Transform());
			EngineHost.objects.Add(this);
			if (EngineHost.buildDepth > 0) EngineHost.pendingWake.Add(this);
			foreach (Type t in components)
				if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
		}

		internal bool InScene => !destroyed && !isAsset;

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		/// <summary>
		/// Any string is accepted as a tag in this stub; Unity throws when the tag is not defined
		/// in the project.
		/// </summary>
		public string tag { get => tagName; set => tagName = value; }
		public bool activeSelf => active;
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentTransform)
					if (!t.gameObject.active) return false;
				return true;
			}
		}

		public Scene scene
		{
			get
			{
				if (isAsset) return default;
				if (transform.root.gameObject.keep) return new Scene("DontDestroyOnLoad");
				return SceneManager.GetActiveScene();
			}
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) EngineHost.ActivationChanged(this, !was);
		}

		internal Component Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (need != null && GetComponent(need) == null) AddComponent(need);
			if (type == typeof(RectTransform))
			{
				if (transform is RectTransform) return transform;
				RectTransform rt = new RectTransform();
				rt.owner = this;
				rt.Replace(transform);
				components[0] = rt;
				return rt;
			}
			Component c = Attach((Component)Activator.CreateInstance(type, true));
			if (EngineHost.buildDepth == 0 && activeInHierarchy) EngineHost.Wake(c);
			return c;
		}

		public T GetComponent<T>() => GetComponent(typeof(T)) is T t ? t : default;

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T t && !c.destroyed) found.Add(t);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => GetComponentInChildren(typeof(T), includeInactive) is T t ? t : default;
		public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			if (includeInactive || activeInHierarchy)
			{
				Component c = GetComponent(type);
				if (c != null) return c;
			}
			foreach (Transform child in transform.children)
			{
				Component c = child.gameObject.GetComponentInChildren(type, includeInactive);
				if (c != null) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			CollectInChildren(found, includeInactive);
			return found.ToArray();
		}

		void CollectInChildren<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			found.AddRange(GetComponents<T>());
			foreach (Transform child in transform.children) child.gameObject.CollectInChildren(found, includeInactive);
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || c.destroyed) continue;
					MethodInfo m = EngineHost.FindMethod(c.GetType(), methodName, value);
					if (m == null) continue;
					received = true;
					EngineHost.Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
				}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject g in EngineHost.objects)
					if (g.InScene && g.transform.parentTransform == null && g.name == rootName)
					{
						Transform t = slash < 0 ? g.transform : g.transform.Find(path.Substring(slash + 1));
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			foreach (GameObject g in EngineHost.objects)
				if (g.InScene && g.name == name && g.activeInHierarchy) return g;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null here, and an empty array below, unlike Unity, which
		/// throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject g in EngineHost.objects)
				if (g.InScene && g.tagName == tag && g.activeInHierarchy) return g;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject g in EngineHost.objects)
				if (g.InScene && g.tagName == tag && g.activeInHierarchy) found.Add(g);
			return found.ToArray();
		}
	}
}
