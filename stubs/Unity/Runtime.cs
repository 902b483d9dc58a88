// Stand-in for the Unity engine: the run-time (object registry, life cycle, frames, coroutines,
// Invoke, deferred Destroy, Instantiate, serialized-field filling) and scene management.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		internal object wait;
		internal int waitFrame;
		internal float waitStart;
		internal bool done;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal float prog;
		internal bool done;
		internal string sceneName;
		internal LoadSceneMode mode;
		internal SceneData unloadTarget;
		public bool isDone { get { return done; } }
		public float progress { get { return prog; } }

		internal void Complete ()
		{
			done = true;
			prog = 1f;
		}
	}

	internal sealed class SceneData
	{
		internal string name;
		internal bool loaded;
		internal readonly List<GameObject> roots = new List<GameObject> ();
	}

	internal static class Engine
	{
		const int MaxFillDepth = 2;
		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Component> components = new List<Component> ();
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		static List<InvokeEntry> invokes = new List<InvokeEntry> ();
		static List<Object> toDestroy = new List<Object> ();
		internal static List<SceneData> scenes = new List<SceneData> ();
		internal static List<AsyncOperation> sceneOps = new List<AsyncOperation> ();
		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action> ();
		internal static SceneData active, building;
		internal static bool quitRequested;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		static readonly Assembly engineAssembly = typeof(Engine).Assembly;

		sealed class InvokeEntry
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float due;
		}

		internal static void ResetState ()
		{
			objects = new List<GameObject> ();
			components = new List<Component> ();
			coroutines = new List<Coroutine> ();
			invokes = new List<InvokeEntry> ();
			toDestroy = new List<Object> ();
			scenes = new List<SceneData> ();
			sceneOps = new List<AsyncOperation> ();
			active = building = null;
			quitRequested = false;
			EventSystem.ResetStatic ();
			Input.Press (new KeyCode[0]);
			Time.ResetState ();
			PlayerPrefs.Reload ();
		}

		// ---- registry ----

		internal static void Register (GameObject go)
		{
			objects.Add (go);
			SceneData sd = building ?? active;
			if (sd == null) {
				sd = new SceneData { name = "Untitled", loaded = true };
				scenes.Add (sd);
				active = sd;
			}
			go.sceneData = sd;
			go.pending = building != null;
			sd.roots.Add (go);
		}

		internal static void Attach (GameObject go, Component c)
		{
			c.go = go;
			go.components.Add (c);
			components.Add (c);
		}

		internal static Component AddComponent (GameObject go, Type type, int depth)
		{
			if (typeof(Transform).IsAssignableFrom (type))
				return go.rect;
			Component c;
			try {
				c = (Component)Activator.CreateInstance (type, true);
			} catch (Exception e) {
				LogException (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e, type.Name + " constructor");
				return null;
			}
			c.fillDepth = depth;
			Attach (go, c);
			if (!go.pending) {
				Fill (c);
				if (c is Behaviour b)
					Refresh (b);
			}
			return c;
		}

		// Links a transform under a parent (or to its scene's root) without life-cycle calls.
		internal static void Link (Transform t, Transform p)
		{
			GameObject go = t.go;
			if (t.parentT != null)
				t.parentT.children.Remove (t);
			else if (go.sceneData != null)
				go.sceneData.roots.Remove (go);
			t.parentT = p;
			if (p != null) {
				p.children.Add (t);
				SetScene (t, p.go.sceneData);
			} else if (go.sceneData != null)
				go.sceneData.roots.Add (go);
		}

		static void SetScene (Transform t, SceneData sd)
		{
			t.go.sceneData = sd;
			foreach (Transform c in t.children)
				SetScene (c, sd);
		}

		static void Subtree (Transform t, List<GameObject> list)
		{
			list.Add (t.go);
			foreach (Transform c in t.children)
				Subtree (c, list);
		}

		internal static IEnumerable<Object> FindAll (Type type)
		{
			foreach (Component c in components.ToArray ())
				if (c.Alive && type.IsInstanceOfType (c) && c.go.activeInHierarchy)
					yield return c;
			if (type == typeof(GameObject))
				foreach (GameObject g in objects.ToArray ())
					if (g.Alive && g.activeInHierarchy)
						yield return g;
		}

		internal static bool InLoadedScene (GameObject g)
		{
			return g.sceneData != null && (g.sceneData.loaded || g.sceneData == building);
		}

		internal static GameObject FindGameObject (string path)
		{
			bool rooted = path.StartsWith ("/");
			string[] parts = path.Trim ('/').Split ('/');
			foreach (GameObject g in objects.ToArray ()) {
				if (!g.Alive || !InLoadedScene (g) || !g.activeInHierarchy || g.name != parts [parts.Length - 1])
					continue;
				Transform t = g.rect;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--) {
					t = t.parentT;
					ok = t != null && t.go.name == parts [i];
				}
				if (ok && (!rooted || t.parentT == null))
					return g;
			}
			return null;
		}

		// ---- life cycle ----

		static MethodInfo Method (Type type, string name)
		{
			if (methods.TryGetValue ((type, name), out MethodInfo m))
				return m;
			for (Type t = type; m == null && t != null && t != typeof(object); t = t.BaseType)
				m = t.GetMethod (name, AnyInstance, null, Type.EmptyTypes, null);
			methods [(type, name)] = m;
			return m;
		}

		internal static void Call (Behaviour b, string name)
		{
			MethodInfo m = Method (b.GetType (), name);
			if (m == null)
				return;
			object r = Invoke (m, b, null, b.GetType ().Name + "." + name);
			if (r is IEnumerator e && b is MonoBehaviour mb)
				StartCoroutine (mb, e);
		}

		static object Invoke (MethodInfo m, object target, object[] args, string where)
		{
			try {
				return m.Invoke (target, args);
			} catch (TargetInvocationException e) {
				LogException (e.InnerException ?? e, where);
			} catch (Exception e) {
				LogException (e, where);
			}
			return null;
		}

		static void CallByName (MonoBehaviour b, string name)
		{
			MethodInfo m = Method (b.GetType (), name);
			if (m == null)
				Debug.LogError ("Trying to Invoke method: " + b.GetType ().Name + "." + name + " couldn't be called.");
			else
				Invoke (m, b, null, b.GetType ().Name + "." + name);
		}

		internal static void LogException (Exception e, string where)
		{
			string at = "";
			if (e.StackTrace != null) {
				string first = e.StackTrace.Split ('\n') [0].Trim ();
				at = " (" + first + ")";
			}
			Console.Out.WriteLine ("Exception in " + where + ": " + e.GetType ().Name + ": " + e.Message + at);
		}

		internal static void Guard (Action a, string where)
		{
			try {
				a ();
			} catch (Exception e) {
				LogException (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e, where);
			}
		}

		// Brings a behaviour's life-cycle state in line with its object's activity: Awake at first
		// activation, then OnEnable/OnDisable as active-and-enabled changes.
		internal static void Refresh (Behaviour b)
		{
			if (!b.Alive || b.go.pending)
				return;
			bool on = b.go.activeInHierarchy;
			if (on && !b.awoken) {
				b.awoken = true;
				Call (b, "Awake");
				if (!b.Alive)
					return;
				on = b.go.activeInHierarchy;
			}
			bool want = on && b.enabled;
			if (want && !b.enabledState) {
				b.enabledState = true;
				Call (b, "OnEnable");
			} else if (!want && b.enabledState) {
				b.enabledState = false;
				Call (b, "OnDisable");
			}
			if (!b.go.activeInHierarchy && b is MonoBehaviour mb)
				StopCoroutines (mb);
		}

		internal static void RefreshTree (GameObject root)
		{
			List<GameObject> list = new List<GameObject> ();
			Subtree (root.rect, list);
			foreach (GameObject g in list)
				foreach (Component c in g.components.ToArray ())
					if (c is Behaviour b)
						Refresh (b);
		}

		// ---- frames ----

		internal static void Frame ()
		{
			Time.Advance ();
			ProcessSceneOps ();
			Component[] snapshot = components.ToArray ();
			foreach (Component c in snapshot)
				if (c is Behaviour b && b.Alive && b.enabledState && !b.started && !b.go.pending) {
					b.started = true;
					Call (b, "Start");
				}
			// Each frame runs only Start and Update. Unity's frame also calls FixedUpdate,
			// LateUpdate and other messages, which behaviours in this stub never receive.
			foreach (Component c in snapshot)
				if (c is Behaviour b && b.Alive && b.enabledState && b.started)
					Call (b, "Update");
			RunCoroutines ();
			RunInvokes ();
			RunDestroys ();
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				throw new NullReferenceException ("routine is null");
			if (!owner.Alive || !owner.go.activeInHierarchy) {
				Debug.LogError ("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner };
			co.stack.Push (routine);
			coroutines.Add (co);
			Step (co);
			return co;
		}

		static void Step (Coroutine co)
		{
			while (!co.done) {
				if (co.stack.Count == 0) {
					co.done = true;
					return;
				}
				IEnumerator top = co.stack.Peek ();
				bool more;
				try {
					more = top.MoveNext ();
				} catch (Exception e) {
					LogException (e, co.owner.GetType ().Name + " coroutine");
					co.done = true;
					return;
				}
				if (co.done)
					return;
				if (!more) {
					co.stack.Pop ();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) {
					co.stack.Push (nested);
					continue;
				}
				co.wait = y;
				co.waitFrame = Time.frameCount;
				co.waitStart = Time.time;
				return;
			}
		}

		static bool Ready (Coroutine co)
		{
			object w = co.wait;
			if (w is AsyncOperation op)
				return op.isDone;
			if (w is Coroutine other)
				return other.done;
			if (Time.frameCount <= co.waitFrame)
				return false;
			if (w is WaitForSeconds s)
				return Time.time - co.waitStart >= s.seconds;
			return true;
		}

		static void RunCoroutines ()
		{
			foreach (Coroutine co in coroutines.ToArray ())
				if (!co.done && co.owner.Alive && co.owner.go.activeInHierarchy && Ready (co))
					Step (co);
			coroutines.RemoveAll (co => co.done || !co.owner.Alive);
		}

		internal static void StopCoroutines (MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)owner)
					co.done = true;
		}

		// ---- Invoke ----

		internal static void AddInvoke (MonoBehaviour owner, string method, float time)
		{
			invokes.Add (new InvokeEntry { owner = owner, method = method, due = Time.time + time });
		}

		internal static void CancelInvoke (MonoBehaviour owner)
		{
			invokes.RemoveAll (e => e.owner == (object)owner);
		}

		static void RunInvokes ()
		{
			foreach (InvokeEntry e in invokes.ToArray ()) {
				if (!invokes.Contains (e) || e.due > Time.time)
					continue;
				invokes.Remove (e);
				if (e.owner.Alive)
					CallByName (e.owner, e.method);
			}
			invokes.RemoveAll (e => !e.owner.Alive);
		}

		// ---- Destroy ----

		internal static void Destroy (Object obj)
		{
			if (!ReferenceEquals (obj, null) && !obj.destroyed)
				toDestroy.Add (obj);
		}

		static void RunDestroys ()
		{
			while (toDestroy.Count > 0) {
				Object[] due = toDestroy.ToArray ();
				toDestroy.Clear ();
				foreach (Object o in due)
					DestroyNow (o);
			}
			objects.RemoveAll (g => g.destroyed);
			components.RemoveAll (c => c.destroyed);
		}

		internal static void DestroyNow (Object obj)
		{
			if (ReferenceEquals (obj, null) || obj.destroyed)
				return;
			if (obj is GameObject go) {
				List<GameObject> list = new List<GameObject> ();
				Subtree (go.rect, list);
				foreach (GameObject g in list)
					foreach (Component c in g.components.ToArray ())
						if (c is Behaviour b)
							Teardown (b);
				foreach (GameObject g in list) {
					g.destroyed = true;
					foreach (Component c in g.components)
						c.destroyed = true;
				}
				if (go.rect.parentT != null)
					go.rect.parentT.children.Remove (go.rect);
				else if (go.sceneData != null)
					go.sceneData.roots.Remove (go);
				EventSystem.Forget (list);
			} else if (obj is Transform) {
				Debug.LogError ("Destroying the transform component is not permitted.");
			} else if (obj is Component comp) {
				if (comp is Behaviour b)
					Teardown (b);
				comp.destroyed = true;
				if (!ReferenceEquals (comp.go, null))
					comp.go.components.Remove (comp);
			} else
				obj.destroyed = true;
		}

		static void Teardown (Behaviour b)
		{
			if (b.destroyed)
				return;
			if (b.enabledState) {
				b.enabledState = false;
				Call (b, "OnDisable");
			}
			if (b is MonoBehaviour mb) {
				StopCoroutines (mb);
				CancelInvoke (mb);
			}
			if (b.awoken)
				Call (b, "OnDestroy");
			b.destroyed = true;
		}

		// Quit: OnApplicationQuit on every live behaviour, then destroy everything.
		internal static void Shutdown ()
		{
			foreach (Component c in components.ToArray ())
				if (c is Behaviour b && b.Alive && b.awoken)
					Call (b, "OnApplicationQuit");
			DestroyAll ();
		}

		// As Unity at quit: every behaviour gets OnDisable first, then the objects are destroyed.
		internal static void DestroyAll ()
		{
			foreach (Component c in components.ToArray ())
				if (c is Behaviour b && b.Alive && b.enabledState) {
					b.enabledState = false;
					Call (b, "OnDisable");
				}
			foreach (GameObject g in objects.ToArray ())
				if (!g.destroyed && g.rect.parentT == null)
					DestroyNow (g);
			foreach (GameObject g in objects.ToArray ())
				DestroyNow (g);
			objects.Clear ();
			components.Clear ();
			coroutines.Clear ();
			invokes.Clear ();
			toDestroy.Clear ();
		}

		// ---- serialized fields ----

		static bool Serialized (FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined (typeof(NonSerializedAttribute), false))
				return false;
			if (typeof(Delegate).IsAssignableFrom (f.FieldType))
				return false;
			// Only public fields count as serialized here. Unity also serializes non-public fields
			// marked with SerializeField, which this stub neither fills nor copies on Instantiate.
			return f.IsPublic;
		}

		static IEnumerable<FieldInfo> SerializedFields (Type type)
		{
			for (Type t = type; t != null && t != typeof(object) && t.Assembly != engineAssembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (AnyInstance))
					if (Serialized (f))
						yield return f;
		}

		// Fills a component's still-null serialized fields as Unity's deserializer would.
		internal static void Fill (Component c) { FillObject (c, c.GetType (), c.go, c.fillDepth, 0); }

		static void FillObject (object target, Type type, GameObject owner, int depth, int nesting)
		{
			foreach (FieldInfo f in SerializedFields (type)) {
				object v = f.GetValue (target);
				if (v == null) {
					v = Blank (f.FieldType, f.Name, owner, depth, nesting);
					if (v != null)
						f.SetValue (target, v);
				} else if (PlainSerializable (f.FieldType) && nesting < 5)
					FillObject (v, v.GetType (), owner, depth, nesting + 1);
			}
		}

		static bool PlainSerializable (Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsDefined (typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom (t)
				&& t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom (t);
		}

		static object Blank (Type ft, string fieldName, GameObject owner, int depth, int nesting)
		{
			if (ft == typeof(string))
				return "";
			if (ft.IsArray)
				return ft.GetArrayRank () == 1 ? Array.CreateInstance (ft.GetElementType (), 0) : null;
			if (ft.IsGenericType && ft.GetGenericTypeDefinition () == typeof(List<>))
				return Activator.CreateInstance (ft);
			// Unity's deserializer leaves an unassigned object reference null. This stub instead
			// creates a child GameObject named after the field and adds the field's component type
			// to it. From a scene's own components (fill depth 0), this reaches two levels of such
			// children (depth 1, then 2), after which fields stay null.
			if (typeof(Object).IsAssignableFrom (ft)) {
				if (depth >= MaxFillDepth || ft.IsAbstract || ReferenceEquals (owner, null))
					return null;
				if (ft == typeof(GameObject))
					return NewChild (fieldName, owner);
				if (typeof(Component).IsAssignableFrom (ft)) {
					if (ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour))
						return null;
					GameObject child = NewChild (fieldName, owner);
					Component pc = AddComponent (child, ft, depth + 1);
					if (pc != null && child.pending)
						Fill (pc);
					return typeof(Transform).IsAssignableFrom (ft) ? child.rect : pc;
				}
				if (ft.GetConstructor (Type.EmptyTypes) != null) {
					Object o = (Object)Activator.CreateInstance (ft);
					o.name = fieldName;
					return o;
				}
				return null;
			}
			if (PlainSerializable (ft) && nesting < 5) {
				object o = ft.GetConstructor (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance (ft, true) : RuntimeHelpers.GetUninitializedObject (ft);
				FillObject (o, ft, owner, depth, nesting + 1);
				return o;
			}
			return null;
		}

		static GameObject NewChild (string name, GameObject owner)
		{
			GameObject child = new GameObject (name);
			child.pending = owner.pending;
			Link (child.rect, owner.rect);
			return child;
		}

		// ---- Instantiate ----

		internal static Object Instantiate (Object original)
		{
			if (ReferenceEquals (original, null))
				throw new ArgumentException ("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.go;
			if (ReferenceEquals (srcGo, null)) {
				Object copy = (Object)typeof(object).GetMethod ("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke (original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object> (ReferenceEqualityComparer.Instance);
			List<GameObject> made = new List<GameObject> ();
			GameObject root = CloneGo (srcGo, null, map, made);
			root.name = srcGo.name + "(Clone)";
			foreach (var kv in new List<KeyValuePair<object, object>> (map))
				if (kv.Key is Component sc && !(sc is Transform))
					CopyFields (sc, (Component)kv.Value, map);
			root.rect.localPosition = srcGo.rect.position;
			if (building == null) {
				foreach (GameObject g in made)
					g.pending = false;
				RefreshTree (root);
			}
			return original is GameObject ? root : (Object)map [original];
		}

		static GameObject CloneGo (GameObject src, GameObject parent, Dictionary<object, object> map, List<GameObject> made)
		{
			GameObject g = new GameObject (src.name);
			made.Add (g);
			g.pending = true;
			g.activeSelfFlag = src.activeSelfFlag;
			g.rect.CopyFrom (src.rect);
			map [src] = g;
			map [src.rect] = g.rect;
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed)
					continue;
				Component nc = (Component)Activator.CreateInstance (c.GetType (), true);
				nc.fillDepth = c.fillDepth;
				Attach (g, nc);
				map [c] = nc;
			}
			if (parent != null)
				Link (g.rect, parent.rect);
			foreach (Transform child in src.rect.children)
				if (!child.destroyed)
					CloneGo (child.go, g, map, made);
			return g;
		}

		static void CopyFields (Component src, Component dst, Dictionary<object, object> map)
		{
			if (src is Behaviour sb)
				((Behaviour)dst).enabled = sb.enabled;
			for (Type t = src.GetType (); t != null && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType) {
				bool engine = t.Assembly == engineAssembly;
				foreach (FieldInfo f in t.GetFields (AnyInstance))
					if (!f.IsStatic && !f.IsLiteral && (engine || Serialized (f)))
						f.SetValue (dst, Remap (f.GetValue (src), map, 0));
			}
		}

		static object Remap (object v, Dictionary<object, object> map, int depth)
		{
			if (v == null)
				return null;
			if (map.TryGetValue (v, out object mapped))
				return mapped;
			if (v is Object || v is string || v.GetType ().IsValueType)
				return v;
			if (v is UnityEventBase ev)
				return ev.CloneEvent ();
			if (v is Array arr) {
				Array copy = (Array)arr.Clone ();
				if (!arr.GetType ().GetElementType ().IsValueType && arr.Rank == 1)
					for (int i = 0; i < copy.Length; i++)
						copy.SetValue (Remap (arr.GetValue (i), map, depth), i);
				return copy;
			}
			Type vt = v.GetType ();
			if (vt.IsGenericType && vt.GetGenericTypeDefinition () == typeof(List<>)) {
				IList list = (IList)Activator.CreateInstance (vt);
				foreach (object o in (IList)v)
					list.Add (Remap (o, map, depth));
				return list;
			}
			if (PlainSerializable (vt) && depth < 5) {
				object copy = typeof(object).GetMethod ("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke (v, null);
				foreach (FieldInfo f in SerializedFields (vt))
					f.SetValue (copy, Remap (f.GetValue (v), map, depth + 1));
				return copy;
			}
			return v;
		}

		// ---- scenes ----

		internal static AsyncOperation QueueLoad (string name, LoadSceneMode mode)
		{
			if (!builders.ContainsKey (name)) {
				Debug.LogError ("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			AsyncOperation op = new AsyncOperation { sceneName = name, mode = mode };
			sceneOps.Add (op);
			return op;
		}

		internal static AsyncOperation QueueUnload (SceneData sd)
		{
			// Unity refuses to unload the last loaded scene and logs an error. This stub has no
			// such check, so unloading it leaves the scene list empty and no scene active.
			if (sd == null || !sd.loaded) {
				Debug.LogError ("Scene to unload is invalid");
				return null;
			}
			AsyncOperation op = new AsyncOperation { unloadTarget = sd };
			sceneOps.Add (op);
			return op;
		}

		static void ProcessSceneOps ()
		{
			while (sceneOps.Count > 0) {
				AsyncOperation op = sceneOps [0];
				if (op.unloadTarget != null) {
					sceneOps.RemoveAt (0);
					Unload (op.unloadTarget);
					op.Complete ();
					continue;
				}
				// Loading is simulated: progress rises by 0.3 per frame, and the scene is built on
				// the first frame that finds it at 0.9. A queued load therefore finishes on the
				// fourth following frame (0.3, 0.6, 0.9, load). Unity's progress follows real
				// loading work, and this stub has no allowSceneActivation, so a load always
				// completes by itself.
				if (op.prog < 0.9f) {
					op.prog = Math.Min (0.9f, op.prog + 0.3f);
					return;
				}
				sceneOps.RemoveAt (0);
				LoadNow (op.sceneName, op.mode);
				op.Complete ();
				return;
			}
		}

		static void Unload (SceneData sd)
		{
			if (!sd.loaded)
				return;
			foreach (GameObject g in sd.roots.ToArray ())
				DestroyNow (g);
			sd.loaded = false;
			scenes.Remove (sd);
			if (active == sd)
				active = scenes.Count > 0 ? scenes [0] : null;
		}

		// Builds a scene: the builder makes every object first; then the still-null serialized
		// fields are filled, and only then Awake/OnEnable run, in creation order.
		internal static void LoadNow (string name, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
				foreach (SceneData old in scenes.ToArray ())
					Unload (old);
			SceneData sd = new SceneData { name = name, loaded = false };
			scenes.Add (sd);
			if (mode == LoadSceneMode.Single || active == null)
				active = sd;
			SceneData outer = building;
			building = sd;
			try {
				Guard (builders [name], "scene builder " + name);
				foreach (Component c in components.ToArray ())
					if (c.Alive && c.go.pending)
						Fill (c);
			} finally {
				building = outer;
			}
			sd.loaded = true;
			List<Behaviour> fresh = new List<Behaviour> ();
			foreach (Component c in components.ToArray ())
				if (c.Alive && c.go.pending && c is Behaviour b)
					fresh.Add (b);
			foreach (GameObject g in objects.ToArray ())
				if (g.pending)
					g.pending = false;
			foreach (Behaviour b in fresh)
				Refresh (b);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public struct Scene
	{
		internal readonly SceneData data;
		internal Scene (SceneData data) { this.data = data; }
		public bool isLoaded { get { return data != null && data.loaded; } }

		public GameObject[] GetRootGameObjects ()
		{
			List<GameObject> list = new List<GameObject> ();
			if (data != null)
				foreach (GameObject g in data.roots)
					if (g.Alive)
						list.Add (g);
			return list.ToArray ();
		}
	}

	public static class SceneManager
	{
		// Host side: registers the builder that creates a scene's objects (what the editor holds).
		public static void Register (string sceneName, Action build) { Engine.builders [sceneName] = build; }

		public static Scene GetSceneByName (string name)
		{
			foreach (SceneData sd in Engine.scenes)
				if (sd.name == name && sd.loaded)
					return new Scene (sd);
			return new Scene (null);
		}

		public static AsyncOperation LoadSceneAsync (string sceneName)
		{
			return Engine.QueueLoad (sceneName, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync (string sceneName, LoadSceneMode mode)
		{
			return Engine.QueueLoad (sceneName, mode);
		}

		public static AsyncOperation UnloadSceneAsync (Scene scene)
		{
			return Engine.QueueUnload (scene.data);
		}
	}
}
