// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (coroutines, Invoke).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject => owner;
		public Transform transform => owner?.transform;
		public string tag { get => owner.tag; set => owner.tag = value; }
		internal override string GetName() => owner != null ? owner.name : base.GetName();
		internal override void SetName(string value) { if (owner != null) owner.name = value; else base.SetName(value); }

		public T GetComponent<T>() => owner.GetComponent<T>();
		public Component GetComponent(Type type) => owner.GetComponent(type);
		public T[] GetComponents<T>() => owner.GetComponents<T>();
		public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => owner.GetComponentInChildren<T>(includeInactive);
		public Component GetComponentInChildren(Type type) => owner.GetComponentInChildren(type);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName) => owner.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => owner.SendMessage(methodName, value);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => owner.SendMessage(methodName, value, options);

		// Engine hooks: the object became active (or the behaviour enabled), or stopped being so.
		internal virtual void EngineEnable() { }
		internal virtual void EngineDisable() { }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		[NonSerialized] internal bool awoken, live;

		public bool enabled
		{
			get => m_Enabled;
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (owner == null || destroyed) return;
				if (value && awoken && !live && owner.activeInHierarchy) EngineHost.Enable(this);
				else if (!value && live) EngineHost.Disable(this);
			}
		}

		public bool isActiveAndEnabled => m_Enabled && owner != null && owner.activeInHierarchy;

		internal virtual void EngineAwake() { }
		internal virtual void EngineDestroy() { }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;

		internal override void EngineAwake() => EngineHost.Message(this, "Awake");
		internal override void EngineEnable() => EngineHost.Message(this, "OnEnable");
		internal override void EngineDisable() => EngineHost.Message(this, "OnDisable");
		internal override void EngineDestroy() => EngineHost.Message(this, "OnDestroy");

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// A null routine makes this stub return null without starting anything, where Unity
			// throws a NullReferenceException.
			if (routine == null) return null;
			if (owner == null || destroyed || !owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			EngineHost.coroutines.Add(c);
			c.Step();
			return c;
		}

		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = EngineHost.FindMethod(GetType(), methodName, value);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			Coroutine c = StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
			if (c != null) c.methodName = methodName;
			return c;
		}

		public void StopCoroutine(Coroutine routine) => routine?.Stop();
		public void StopCoroutine(IEnumerator routine) => EngineHost.StopCoroutines(this, c => c.routine == routine);
		public void StopCoroutine(string methodName) => EngineHost.StopCoroutines(this, c => c.methodName == methodName);
		public void StopAllCoroutines() => EngineHost.StopCoroutines(this, c => true);

		public void Invoke(string methodName, float time) => EngineHost.invokes.Add((this, methodName, Time.time + time));
		public void CancelInvoke() => EngineHost.invokes.RemoveAll(i => i.owner == this);
		public void CancelInvoke(string methodName) => EngineHost.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
	}
}
