// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform). The run-time behind it lives in Runtime.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class UnityException : Exception
	{
		public UnityException (string message) : base (message) { }
	}

	public class Object
	{
		internal bool destroyed;
		string objName = "";

		public virtual string name {
			get { return objName; }
			set { objName = value ?? ""; }
		}

		internal virtual bool Alive { get { return !destroyed; } }
		static bool IsNull (Object o) { return ReferenceEquals (o, null) || !o.Alive; }
		public static implicit operator bool (Object o) { return !IsNull (o); }

		public static bool operator == (Object a, Object b)
		{
			bool an = IsNull (a), bn = IsNull (b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }

		public override bool Equals (object other)
		{
			if (other == null)
				return !Alive;
			return other is Object o && this == o;
		}

		public override int GetHashCode ()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode (this);
		}

		public override string ToString () { return name + " (" + GetType ().FullName + ")"; }
		public static void Destroy (Object obj) { Engine.Destroy (obj); }

		public static T Instantiate<T> (T original) where T : Object
		{
			return (T)Engine.Instantiate (original);
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			return (T)FindObjectOfType (typeof(T));
		}

		public static Object FindObjectOfType (Type type)
		{
			foreach (Object o in Engine.FindAll (type))
				return o;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal readonly RectTransform rect;
		internal bool activeSelfFlag = true;
		internal SceneData sceneData;
		internal bool pending;

		public GameObject (string name, params Type[] components)
		{
			this.name = name;
			rect = new RectTransform ();
			Engine.Register (this);
			Engine.Attach (this, rect);
			foreach (Type t in components)
				AddComponent (t);
		}

		public Transform transform { get { return rect; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy {
			get {
				for (Transform t = rect; t != null; t = t.parentT)
					if (!t.go.activeSelfFlag)
						return false;
				return true;
			}
		}

		public void SetActive (bool value)
		{
			if (activeSelfFlag == value)
				return;
			activeSelfFlag = value;
			Engine.RefreshTree (this);
		}

		public T GetComponent<T> ()
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T t)
					return t;
			return default(T);
		}

		public T[] GetComponents<T> ()
		{
			List<T> list = new List<T> ();
			foreach (Component c in components)
				if (!c.destroyed && c is T t)
					list.Add (t);
			return list.ToArray ();
		}

		public T GetComponentInChildren<T> () { return GetComponentInChildren<T> (false); }

		public T GetComponentInChildren<T> (bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T> (includeInactive);
			return all.Length > 0 ? all [0] : default(T);
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive)
		{
			List<T> list = new List<T> ();
			Collect (rect, includeInactive, list);
			return list.ToArray ();
		}

		static void Collect<T> (Transform t, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !t.go.activeInHierarchy)
				return;
			foreach (Component c in t.go.components)
				if (!c.destroyed && c is T x)
					list.Add (x);
			foreach (Transform child in t.children)
				Collect (child, includeInactive, list);
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof(T));
		}

		public Component AddComponent (Type type) { return Engine.AddComponent (this, type, 0); }
		public static GameObject Find (string name) { return Engine.FindGameObject (name); }
	}

	public class Component : Object
	{
		internal GameObject go;
		internal int fillDepth;
		internal override bool Alive { get { return !destroyed && !ReferenceEquals (go, null); } }
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return ReferenceEquals (go, null) ? null : go.rect; } }

		public override string name {
			get { return ReferenceEquals (go, null) ? base.name : go.name; }
			set {
				if (ReferenceEquals (go, null))
					base.name = value;
				else
					go.name = value;
			}
		}

		public T GetComponent<T> ()
		{
			return ReferenceEquals (go, null) ? default(T) : go.GetComponent<T> ();
		}

	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;
		internal bool awoken, enabledState, started;

		public bool enabled {
			get { return enabledFlag; }
			set {
				if (enabledFlag == value)
					return;
				enabledFlag = value;
				Engine.Refresh (this);
			}
		}

		public bool isActiveAndEnabled { get { return Alive && enabledFlag && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			return Engine.StartCoroutine (this, routine);
		}

		public void StopAllCoroutines () { Engine.StopCoroutines (this); }
		public void Invoke (string methodName, float time) { Engine.AddInvoke (this, methodName, time); }
		public void CancelInvoke () { Engine.CancelInvoke (this); }

	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform> ();
		Vector3 localPos;
		Vector3 localScl = Vector3.one;

		public Transform parent {
			get { return parentT; }
			set { SetParent (value, true); }
		}

		public void SetParent (Transform p) { SetParent (p, true); }

		public void SetParent (Transform p, bool worldPositionStays)
		{
			for (Transform t = p; t != null; t = t.parentT)
				if (t == this) {
					Debug.LogError ("SetParent: cannot parent " + name + " under itself");
					return;
				}
			// With worldPositionStays true, only the world position is kept across reparenting.
			// Unity also keeps the world rotation and scale, but this stub has no rotation and
			// leaves localScale unchanged.
			Vector3 world = position;
			Engine.Link (this, p);
			if (worldPositionStays)
				position = world;
			Engine.RefreshTree (go);
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index)
		{
			if (index < 0 || index >= children.Count)
				throw new UnityException ("Transform child out of bounds");
			return children [index];
		}

		public Transform Find (string path)
		{
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				Transform next = null;
				foreach (Transform c in t.children)
					if (!c.destroyed && c.go.name == part) {
						next = c;
						break;
					}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		public int GetSiblingIndex ()
		{
			return parentT != null ? parentT.children.IndexOf (this) : (go.sceneData != null ? go.sceneData.roots.IndexOf (go) : 0);
		}

		public void SetSiblingIndex (int index)
		{
			if (parentT != null) {
				parentT.children.Remove (this);
				parentT.children.Insert (Math.Max (0, Math.Min (index, parentT.children.Count)), this);
			} else if (go.sceneData != null) {
				List<GameObject> roots = go.sceneData.roots;
				roots.Remove (go);
				roots.Insert (Math.Max (0, Math.Min (index, roots.Count)), go);
			}
		}

		public void SetAsFirstSibling () { SetSiblingIndex (0); }
		public IEnumerator GetEnumerator () { return children.ToArray ().GetEnumerator (); }
		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }

		public Vector3 position {
			// World position here is just the sum of local positions up the parent chain. Unity
			// also applies each parent's rotation and scale, so the results differ once a parent
			// is rotated or scaled: a parent scale of 2 doubles a child's offset in Unity but not
			// here.
			get { return parentT == null ? localPos : parentT.position + localPos; }
			set { localPos = parentT == null ? value : value - parentT.position; }
		}

		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }
		public Vector2 pivot { get; set; } = new Vector2 (0.5f, 0.5f);

		public Vector2 anchoredPosition {
			// This stub has no anchors, so the anchored position is simply the x and y of
			// localPosition. Unity measures it from the anchor reference point, which is generally
			// not the parent's pivot, so the two values need not agree there.
			get { return new Vector2 (localPosition.x, localPosition.y); }
			set { localPosition = new Vector3 (value.x, value.y, localPosition.z); }
		}

		// offsetMin/offsetMax are the corners relative to the anchors, derived from the anchored
		// position, size and pivot; setting one keeps the other corner where it was.
		public Vector2 offsetMin {
			get { return anchoredPosition - Vector2.Scale (sizeDelta, pivot); }
			set {
				Vector2 d = value - offsetMin;
				sizeDelta -= d;
				anchoredPosition += Vector2.Scale (d, Vector2.one - pivot);
			}
		}

		public Vector2 offsetMax {
			get { return anchoredPosition + Vector2.Scale (sizeDelta, Vector2.one - pivot); }
			set {
				Vector2 d = value - offsetMax;
				sizeDelta += d;
				anchoredPosition += Vector2.Scale (d, pivot);
			}
		}

		internal void CopyFrom (RectTransform src)
		{
			localPosition = src.localPosition;
			localScale = src.localScale;
			sizeDelta = src.sizeDelta;
			pivot = src.pivot;
		}
	}
}
