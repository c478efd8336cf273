// Stand-in for part of Unity's UnityEngine: the player loop (lifecycle messages, frames, coroutines, Invoke,
// Destroy, Instantiate, serialized-field fill, level loading). Internal; driven by UnityHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	public static class Time
	{
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get { return Engine.dt; } }
		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
		public static float realtimeSinceStartup { get { return (float)Engine.realtime; } }
	}

	internal static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static double time, realtime;
		internal static float dt, timeScale = 1f;
		internal static int frame, loadedLevel, pendingLevel = -1;
		internal static Dictionary<int, Action> levels = new Dictionary<int, Action>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		class Pending { internal MonoBehaviour owner; internal string name; internal double due; internal float repeat; internal Object obj; }
		static List<Pending> invokes = new List<Pending>(), destroys = new List<Pending>();
		static List<string> billing = new List<string>();
		static HashSet<long> overlaps = new HashSet<long>();
		static Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		static Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly Assembly engine = typeof(Engine).Assembly;
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static void Reset()
		{
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); billing.Clear(); overlaps.Clear(); levels.Clear();
			time = realtime = 0; dt = 0; timeScale = 1f; frame = loadedLevel = 0; pendingLevel = -1;
		}

		internal static GameObject[] Scene() { return objects.Where(g => g.InScene).ToArray(); }

		static IEnumerable<MonoBehaviour> Scripts(bool onOnly)
		{
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			foreach (GameObject g in Scene())
				foreach (Component c in g.components)
					if (c is MonoBehaviour && !c.destroyed && (!onOnly || ((MonoBehaviour)c).on)) l.Add((MonoBehaviour)c);
			return l;
		}

		// ---- messages ----
		static MethodInfo[] Methods(Type type, string name)
		{
			MethodInfo[] m;
			if (!methodCache.TryGetValue((type, name), out m)) {
				List<MethodInfo> l = new List<MethodInfo>();
				for (Type t = type; t != null && t.Assembly != engine; t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(All)) if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethod) l.Add(mi);
				methodCache[(type, name)] = m = l.ToArray();
			}
			return m;
		}

		// Calls the named method (one argument if hasArg and the method takes one); false if the script has none.
		internal static bool Call(Component c, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo[] ms = Methods(c.GetType(), name);
			if (ms.Length == 0) return false;
			MethodInfo m = ms.FirstOrDefault(x => x.GetParameters().Length == (hasArg ? 1 : 0)) ?? ms[0];
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
			try {
				object r = m.Invoke(c, args);
				if (r is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			catch (ArgumentException e) { LogException(e); }
			return true;
		}

		internal static void LogException(Exception e)
		{
			string stack = string.Join("\n", (e.StackTrace ?? "").Split('\n').Where(l => !l.Contains(" System.Reflection.") && !l.Contains(" System.RuntimeMethodHandle.")));
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + stack);
		}

		internal static void SendMessage(GameObject g, string name, object arg, bool hasArg, bool require)
		{
			if (!g.activeInHierarchy) return;
			bool found = false;
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) found |= Call(c, name, arg, hasArg);
			if (!found && require) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void Broadcast(GameObject g, string name, object arg, bool hasArg)
		{
			if (!g.activeInHierarchy) return;
			SendMessage(g, name, arg, hasArg, false);
			foreach (Transform t in g.transform.children.ToArray()) Broadcast(t.gameObject, name, arg, hasArg);
		}

		// ---- lifecycle ----
		internal static void Refresh(GameObject g)
		{
			if (g.destroyed) return;
			foreach (Component c in g.components.ToArray()) if (c is Behaviour) RefreshComponent((Behaviour)c);
			foreach (Transform t in g.transform.children.ToArray()) Refresh(t.gameObject);
		}

		internal static void RefreshComponent(Behaviour b)
		{
			GameObject g = b.go;
			if (b.destroyed || g is null) return;
			if (!b.awoken && g.InScene && g.activeInHierarchy) { b.awoken = true; Call(b, "Awake"); }
			bool live = !b.destroyed && g.InScene && g.activeInHierarchy;
			bool want = live && b.awoken && b.enabledValue;
			if (want && !b.on) { b.on = true; Call(b, "OnEnable"); }
			else if (!want && b.on) { b.on = false; Call(b, "OnDisable"); }
			if (!live && b is MonoBehaviour) StopCoroutines((MonoBehaviour)b);
		}

		internal static T Shortcut<T>(GameObject g) where T : Component
		{
			return g.GetComponent<T>() ?? (T)AddComponent(g, typeof(T), true);
		}

		internal static Component AddComponent(GameObject g, Type type, bool wake)
		{
			if (type == typeof(Transform)) return g.transform;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = g;
			g.components.Add(c);
			Fill(c, new List<Type>(), 0);
			if (wake) Refresh(g);
			return c;
		}

		// ---- serialized fields ----
		static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] r;
			if (!fieldCache.TryGetValue(type, out r)) {
				List<FieldInfo> l = new List<FieldInfo>();
				for (Type t = type; t != null && t.Assembly != engine && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(All))
						if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsNotSerialized
							&& !f.IsDefined(typeof(HideInInspector), true) && !f.IsDefined(typeof(CompilerGeneratedAttribute), true)) l.Add(f);
				fieldCache[type] = r = l.ToArray();
			}
			return r;
		}

		static bool IsPrefabName(string n)
		{
			return n.StartsWith("p_") || n.EndsWith("Prefab") || n.EndsWith("prefab");
		}

		static void Fill(Component c, List<Type> chain, int depth)
		{
			if (!(c is MonoBehaviour) || depth >= 8) return;
			chain.Add(c.GetType());
			foreach (FieldInfo f in SerializedFields(c.GetType())) {
				Type ft = f.FieldType;
				// as Unity's deserialization: serialized arrays, lists and strings are never null (empty)
				if (f.GetValue(c) == null && (ft.IsArray || ft == typeof(string) || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))))
					f.SetValue(c, ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : ft == typeof(string) ? "" : Activator.CreateInstance(ft));
				// Unlike Unity, where an unassigned reference field stays null, every null
				// GameObject or concrete Component field gets a new object here. That object is a
				// child of this one, or, for names IsPrefabName accepts, an object outside the
				// scene. A type already in the chain is skipped, and nesting stops at depth 8.
				if (ft != typeof(GameObject) && !(typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)) continue;
				if (chain.Contains(ft) || f.GetValue(c) != null) continue;
				bool prefab = IsPrefabName(f.Name);
				GameObject child = new GameObject(f.Name, prefab);
				if (!prefab) { child.transform.parentTr = c.transform; c.transform.children.Add(child.transform); }
				Component v = child.transform;
				if (ft != typeof(GameObject) && ft != typeof(Transform)) {
					v = (Component)Activator.CreateInstance(ft, true);
					v.go = child;
					child.components.Add(v);
					Fill(v, chain, depth + 1);
				}
				f.SetValue(c, ft == typeof(GameObject) ? (object)child : v);
			}
			chain.RemoveAt(chain.Count - 1);
		}

		// ---- Instantiate ----
		internal static Object Instantiate(Object original, Vector3? pos, Quaternion? rot)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).go : null);
			if (src is null) return original.CloneObject();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(src, null, map);
			copy.name = src.name + "(Clone)";
			copy.transform.localPos = pos ?? src.transform.position;
			copy.transform.localRot = rot ?? src.transform.rotation;
			foreach (KeyValuePair<Object, Object> p in map.ToArray())
				if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map);
			Refresh(copy);
			return map[original];
		}

		static GameObject CloneTree(GameObject s, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(s.name, false);
			g.layer = s.layer; g.tag = s.tag; g.self = s.self;
			Transform st = s.transform, t = g.transform;
			t.localPos = st.localPos; t.localRot = st.localRot; t.scale = st.scale;
			if (parent is not null) { t.parentTr = parent; parent.children.Add(t); }
			map[s] = g; map[st] = t;
			foreach (Component c in s.components) {
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform ch in st.children) if (!ch.gameObject.destroyed) CloneTree(ch.gameObject, t, map);
			return g;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			Type type = from.GetType();
			if (from is Behaviour) ((Behaviour)to).enabledValue = ((Behaviour)from).enabledValue;
			for (Type t = type; t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType) {
				IEnumerable<FieldInfo> fs = t.Assembly == engine ? t.GetFields(All).Where(f => !f.IsNotSerialized) : (IEnumerable<FieldInfo>)SerializedFields(t).Where(f => f.DeclaringType == t);
				foreach (FieldInfo f in fs) {
					object v;
					if (!f.IsStatic && Copy(f.GetValue(from), f.FieldType, map, 0, out v)) f.SetValue(to, v);
				}
			}
		}

		static bool Copy(object v, Type t, Dictionary<Object, Object> map, int depth, out object r)
		{
			r = v;
			if (v == null || t.IsPrimitive || t.IsEnum || v is string) return true;
			if (v is Object) { Object o; if (map.TryGetValue((Object)v, out o)) r = o; return true; }
			if (depth > 7) return false;
			if (v is Array) {
				Array a = (Array)v, n = Array.CreateInstance(t.GetElementType() ?? typeof(object), a.Length);
				for (int i = 0; i < a.Length; i++) { object e; if (Copy(a.GetValue(i), n.GetType().GetElementType(), map, depth + 1, out e)) n.SetValue(e, i); }
				r = n; return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) { object e; Copy(x, t.GetGenericArguments()[0], map, depth + 1, out e); l.Add(e); }
				r = l; return true;
			}
			if (t.IsValueType) return true;
			if (!t.IsSerializable || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t) || t.Namespace == "System.Collections" || t.Namespace == "System.Collections.Generic") return false;
			object c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			foreach (FieldInfo f in SerializedFields(t)) { object e; if (Copy(f.GetValue(v), f.FieldType, map, depth + 1, out e)) f.SetValue(c, e); }
			r = c; return true;
		}

		// ---- Destroy ----
		internal static void Destroy(Object o, float t)
		{
			if (o) destroys.Add(new Pending { obj = o, due = time + t });
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is GameObject) {
				GameObject g = (GameObject)o;
				Disable(g);
				Kill(g);
				Transform t = g.transform;
				if (t.parentTr is not null) t.parentTr.children.Remove(t);
				t.parentTr = null;
			}
			else if (o is Transform) return;
			else if (o is Component) {
				Component c = (Component)o;
				if (c is Behaviour && ((Behaviour)c).on) { ((Behaviour)c).on = false; Call(c, "OnDisable"); }
				if (c is Behaviour && ((Behaviour)c).awoken) Call(c, "OnDestroy");
				c.destroyed = true;
				c.go.components.Remove(c);
				if (c is MonoBehaviour) { StopCoroutines((MonoBehaviour)c); CancelInvoke((MonoBehaviour)c, null); }
			}
			else o.destroyed = true;
		}

		static void Disable(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
				if (c is Behaviour && ((Behaviour)c).on && !c.destroyed) { ((Behaviour)c).on = false; Call(c, "OnDisable"); }
			foreach (Transform t in g.transform.children.ToArray()) Disable(t.gameObject);
		}

		static void Kill(GameObject g)
		{
			if (g.destroyed) return;
			foreach (Component c in g.components.ToArray())
				if (c is Behaviour && ((Behaviour)c).awoken && !c.destroyed) Call(c, "OnDestroy");
			g.destroyed = true;
			foreach (Component c in g.components) {
				c.destroyed = true;
				if (c is MonoBehaviour) { StopCoroutines((MonoBehaviour)c); CancelInvoke((MonoBehaviour)c, null); }
			}
			objects.Remove(g);
			foreach (Transform t in g.transform.children.ToArray()) Kill(t.gameObject);
		}

		// ---- coroutines and Invoke ----
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			Coroutine co = new Coroutine { owner = mb };
			co.stack.Push(routine);
			if (!mb.go.InScene || !mb.go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				co.done = true;
				return co;
			}
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, string methodName)
		{
			MethodInfo m = Methods(mb.GetType(), methodName).FirstOrDefault(x => x.GetParameters().Length == 0 && typeof(IEnumerator).IsAssignableFrom(x.ReturnType));
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return new Coroutine { done = true }; }
			return StartCoroutine(mb, (IEnumerator)m.Invoke(mb, null));
		}

		static void Step(Coroutine co)
		{
			co.frame = frame;
			co.wait = null;
			while (!co.done) {
				if (co.stack.Count == 0) { co.done = true; return; }
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { LogException(e); co.done = true; return; }
				if (!moved) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.wait = y;
				if (y is WaitForSeconds) co.until = time + ((WaitForSeconds)y).seconds - 1e-6;
				return;
			}
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in coroutines) if (co.owner == (object)mb) co.done = true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done || (co.wait is WaitForEndOfFrame) != endOfFrame) continue;
				if (!endOfFrame && co.frame >= frame) continue;
				if (co.wait is WaitForSeconds && time < co.until) continue;
				if (co.wait is Coroutine && !((Coroutine)co.wait).done) continue;
				Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void AddInvoke(MonoBehaviour mb, string name, float t, float repeat)
		{
			invokes.Add(new Pending { owner = mb, name = name, due = time + t - 1e-6, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string name)
		{
			invokes.RemoveAll(p => p.owner == (object)mb && (name == null || p.name == name));
		}

		static void RunInvokes()
		{
			foreach (Pending p in invokes.ToArray()) {
				if (p.owner.destroyed) { invokes.Remove(p); continue; }
				if (time < p.due || !invokes.Contains(p)) continue;
				if (p.repeat > 0) p.due += p.repeat; else invokes.Remove(p);
				if (!Call(p.owner, p.name)) Debug.LogError("Trying to Invoke method: " + p.owner.GetType().Name + "." + p.name + " couldn't be called.");
			}
		}

		// ---- Android billing answers (one frame later) ----
		internal static void AndroidCall(string method, object[] args)
		{
			UnityHost.AndroidCalls.Add(args.Length == 0 ? method : method + "(" + string.Join(",", args) + ")");
			if (method == "exit") Quit();
			else billing.Add(UnityHost.BillingAnswer(method));
		}

		/// <summary>
		/// Billing answers queued by AndroidCall in the previous frame go to every active object
		/// with a one-argument msg method, before Start and Update run.
		/// </summary>
		static void DeliverBilling()
		{
			string[] answers = billing.ToArray();
			billing.Clear();
			foreach (string a in answers)
				foreach (GameObject g in Scene())
					if (g.activeInHierarchy && g.components.Any(c => c is MonoBehaviour && Methods(c.GetType(), "msg").Any(m => m.GetParameters().Length == 1)))
						SendMessage(g, "msg", a, true, false);
		}

		// the app quits: the scripts get OnApplicationQuit once, as Unity sends it
		internal static void Quit()
		{
			if (UnityHost.QuitRequested) return;
			UnityHost.QuitRequested = true;
			SendAll("OnApplicationQuit", null, false);
		}

		// ---- the frame ----
		internal static void RunFrame()
		{
			frame++;
			// Each frame advances by the host's FrameTime scaled by timeScale. There is no
			// separate fixed step, and FixedUpdate is never sent, unlike Unity.
			dt = UnityHost.FrameTime * timeScale;
			time += dt;
			realtime += UnityHost.FrameTime;
			DeliverBilling();
			MonoBehaviour[] scripts = Scripts(true).ToArray();
			foreach (MonoBehaviour b in scripts)
				if (b.on && !b.started && !b.destroyed) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in scripts) if (b.on && b.started && !b.destroyed) Call(b, "Update");
			RunInvokes();
			RunCoroutines(false);
			foreach (MonoBehaviour b in scripts) if (b.on && b.started && !b.destroyed) Call(b, "LateUpdate");
			GUI.BeginPass();
			// OnGUI is called once per frame here, where Unity calls it at least for layout and
			// repaint plus once per input event.
			foreach (MonoBehaviour b in Scripts(true)) if (b.on && b.started && !b.destroyed) Call(b, "OnGUI");
			GUI.EndPass();
			Physics();
			RunCoroutines(true);
			foreach (Pending p in destroys.ToArray())
				if (p.due <= time) { destroys.Remove(p); DestroyNow(p.obj); }
			if (pendingLevel >= 0) { int n = pendingLevel; pendingLevel = -1; DoLoadLevel(n); }
			Input.EndFrame();
		}

		static void DoLoadLevel(int n)
		{
			foreach (GameObject g in Scene())
				if (g.transform.parentTr is null && !g.keep) DestroyNow(g);
			loadedLevel = n;
			Action build;
			if (levels.TryGetValue(n, out build)) {
				try { build(); }
				catch (Exception e) { LogException(e); }
			}
			else Debug.LogError("Level " + n + " couldn't be loaded because it has not been added to the build settings.");
			SendAll("OnLevelWasLoaded", n, true);
		}

		internal static void SendAll(string name, object arg, bool hasArg)
		{
			foreach (MonoBehaviour b in Scripts(false)) if (b.awoken && !b.destroyed) Call(b, name, arg, hasArg);
		}

		// ---- physics ----
		static Rigidbody Body(Collider c)
		{
			for (Transform t = c.transform; t is not null; t = t.parentTr) { Rigidbody r = t.gameObject.GetComponent<Rigidbody>(); if (r is not null) return r; }
			return null;
		}

		/// <summary>
		/// Runs once per frame after OnGUI rather than on Unity's fixed step. It moves
		/// non-kinematic bodies by velocity and tests only axis-aligned bounds. Only Enter messages
		/// are sent, never Stay or Exit, unlike Unity.
		/// </summary>
		static void Physics()
		{
			List<Collider> cols = new List<Collider>();
			foreach (GameObject g in Scene()) {
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components) {
					if (c is Rigidbody && !((Rigidbody)c).isKinematic) {
						Rigidbody r = (Rigidbody)c;
						if (r.useGravity) r.velocity += UnityEngine.Physics.gravity * dt;
						c.transform.position += r.velocity * dt;
					}
					if (c is Collider && ((Collider)c).enabled) cols.Add((Collider)c);
				}
			}
			HashSet<long> now = new HashSet<long>();
			Rigidbody[] bodies = cols.Select(Body).ToArray();
			Bounds[] bounds = cols.Select(c => c.bounds).ToArray();
			List<Collider[]> hits = new List<Collider[]>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++) {
					// as Unity: no contact without a body (both null), nor between two colliders of one body
					if (ReferenceEquals(bodies[i], bodies[j]) || !bounds[i].Intersects(bounds[j])) continue;
					int a = cols[i].GetInstanceID(), b = cols[j].GetInstanceID();
					long key = a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;
					now.Add(key);
					if (!overlaps.Contains(key)) hits.Add(new Collider[] { cols[i], cols[j] });
				}
			overlaps = now;
			foreach (Collider[] h in hits) {
				if (h[0].destroyed || h[1].destroyed) continue;
				if (h[0].isTrigger || h[1].isTrigger) {
					SendMessage(h[0].go, "OnTriggerEnter", h[1], true, false);
					SendMessage(h[1].go, "OnTriggerEnter", h[0], true, false);
				}
				else {
					SendMessage(h[0].go, "OnCollisionEnter", new Collision { collider = h[1] }, true, false);
					SendMessage(h[1].go, "OnCollisionEnter", new Collision { collider = h[0] }, true, false);
				}
			}
		}
	}
}
