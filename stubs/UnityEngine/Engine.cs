// Stand-in for the Unity player loop (UnityEngine): the host API that builds scenes, steps frames and feeds input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Unity's frames take varying real time; here each whole frame of Run moves game time by
        /// exactly this step.
        /// </summary>
        public const float FrameStep = 0.1f;
        public static string PersistentDataPath = Path.Combine(AppContext.BaseDirectory, "save");
        public static readonly List<Exception> Errors = new List<Exception>();
        public static IEnumerable<GameObject> Objects { get { return _objects.Where(g => !g._destroyed).ToArray(); } }

        internal static readonly List<GameObject> _objects = new List<GameObject>();
        internal static bool _makingAsset;
        private static int _suspend;
        private static List<GameObject> _created;
        private static bool _initDone;
        private static readonly List<GameObject> _prefabs = new List<GameObject>();
        private static readonly List<(Object obj, float due)> _destroyQueue = new List<(Object, float)>();
        private static readonly List<(MonoBehaviour mb, string name, float due)> _invokes = new List<(MonoBehaviour, string, float)>();
        private static readonly List<(string go, string method, string arg)> _messages = new List<(string, string, string)>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static MonoBehaviour[] _pressed = new MonoBehaviour[0];

        // ---- host API ----
        public static void LoadScene(Action build)
        {
            RuntimeInit(build);
            List<GameObject> created = _created = new List<GameObject>();
            _suspend++;
            try
            {
                build();
                foreach (GameObject p in _prefabs) Tree(p, created);
                _prefabs.Clear();
                Fill(created);
            }
            finally { _suspend--; _created = null; }
            foreach (GameObject go in created)
                if (go.activeInHierarchy)
                    foreach (Component c in go._comps.ToArray()) if (c is MonoBehaviour mb) Wake(mb);
            ProcessDestroy();
        }

        public static T Prefab<T>(string name) where T : Component { return Prefab(name).AddComponent<T>(); }
        public static GameObject Prefab(string name)
        {
            _makingAsset = true;
            try
            {
                GameObject go = new GameObject(name);
                _prefabs.Add(go);
                return go;
            }
            finally { _makingAsset = false; }
        }

        public static void Run(float seconds)
        {
            int frames = (int)(seconds / FrameStep + 1e-3);
            for (int i = 0; i < frames; i++) Step(FrameStep);
            float rest = seconds - frames * FrameStep;
            if (rest > 1e-4f) Step(rest);
        }

        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            GameObject[] objs = _objects.ToArray();
            foreach (MonoBehaviour mb in Live(objs))
                if (mb._on && !mb._started && !mb._destroyed) { mb._started = true; Call(mb, "Start", null); }
            foreach (MonoBehaviour mb in Live(objs)) if (mb._on && mb._started) Call(mb, "Update", null);
            var msgs = _messages.ToArray();
            _messages.Clear();
            foreach (var m in msgs) GameObject.Find(m.go)?.SendMessage(m.method, m.arg);
            foreach (var inv in _invokes.Where(i => i.due <= Time.time + 1e-4f).OrderBy(i => i.due).ToArray())
            {
                _invokes.Remove(inv);
                if (!inv.mb._destroyed && inv.mb._go.activeInHierarchy) Call(inv.mb, inv.name, null);
            }
            MEC.Timing.Step();
            DG.Tweening.DOTween.Step(Time.deltaTime);
            foreach (MonoBehaviour mb in Live(_objects.ToArray())) if (mb._on && mb._started) Call(mb, "LateUpdate", null);
            ProcessDestroy();
            Input.EndFrame();
        }

        public static void Press(Vector3 point)
        {
            Input.Press(point);
            _pressed = Under(point, "OnMouseDown");
            foreach (MonoBehaviour mb in _pressed) Call(mb, "OnMouseDown", null);
            if (_pressed.Length == 0) _pressed = Under(point, "OnMouseUp");
        }
        public static void Move(Vector3 point) { Input.mousePosition = point; }
        public static void Release(Vector3 point)
        {
            Input.Release(point);
            foreach (MonoBehaviour mb in _pressed) if (mb._on) Call(mb, "OnMouseUp", null);
            _pressed = new MonoBehaviour[0];
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in Live(_objects.ToArray())) if (mb._on) Call(mb, "OnApplicationPause", paused);
        }

        /// <summary>
        /// Unity sends OnApplicationQuit to behaviours when the player quits; here only PlayerPrefs
        /// are saved and no behaviour is told.
        /// </summary>
        public static void Quit() { PlayerPrefs.Save(); }

        public static void Seed(int seed) { Random.InitState(seed); }

        public static void Reset()
        {
            foreach (GameObject go in _objects.ToArray()) if (go._transform._parent is null) DestroyNow(go);
            _objects.Clear();
            _destroyQueue.Clear();
            _invokes.Clear();
            _messages.Clear();
            _pressed = new MonoBehaviour[0];
            _prefabs.Clear();
            DG.Tweening.DOTween.Clear();
            MEC.Timing.Clear();
            Time.Clear();
            Input.Clear();
            PlayerPrefs.Clear();
            Resources.Clear();
            Errors.Clear();
        }

        // ---- runtime ----
        internal static void Register(GameObject go)
        {
            if (!go._asset) _objects.Add(go);
            _created?.Add(go);
        }

        private static IEnumerable<MonoBehaviour> Live(GameObject[] objs)
        {
            foreach (GameObject go in objs)
                if (!go._destroyed && go.activeInHierarchy)
                    foreach (Component c in go._comps.ToArray()) if (c is MonoBehaviour mb && !mb._destroyed) yield return mb;
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (_suspend > 0 || mb._destroyed) return;
            if (!mb._awoken) { mb._awoken = true; Call(mb, "Awake", null); }
            if (mb._enabled && !mb._on && !mb._destroyed && mb._go.activeInHierarchy) { mb._on = true; Call(mb, "OnEnable", null); }
        }

        internal static void Activate(GameObject go)
        {
            if (_suspend > 0 || !go.activeInHierarchy) return;
            foreach (Component c in go._comps.ToArray()) if (c is MonoBehaviour mb) Wake(mb);
            foreach (Transform ch in go._transform._children.ToArray()) if (ch._go._active) Activate(ch._go);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go._comps.ToArray())
                if (c is MonoBehaviour mb && mb._on) { mb._on = false; Call(mb, "OnDisable", null); }
            foreach (Transform ch in go._transform._children.ToArray()) if (ch._go._active) Deactivate(ch._go);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb._enabled && mb._go.activeInHierarchy) Wake(mb);
            else if (!mb._enabled && mb._on) { mb._on = false; Call(mb, "OnDisable", null); }
        }

        internal static void Reparented(GameObject go, bool wasActive)
        {
            Transform p = go._transform._parent;
            if (!go._asset && !(p is null) && p._go._asset) MarkAsset(go);
            bool now = go.activeInHierarchy;
            if (now && !wasActive) Activate(go);
            else if (!now && wasActive) Deactivate(go);
        }

        private static void Tree(GameObject go, List<GameObject> list)
        {
            if (!list.Contains(go)) list.Add(go);
            foreach (Transform ch in go._transform._children) Tree(ch._go, list);
        }

        private static void MarkAsset(GameObject go)
        {
            go._asset = true;
            _objects.Remove(go);
            foreach (Transform ch in go._transform._children) MarkAsset(ch._go);
        }

        private static MethodInfo Find(Type type, string name)
        {
            if (_methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return _methods[(type, name)] = m;
        }

        internal static bool Has(MonoBehaviour mb, string name) { return Find(mb.GetType(), name) != null; }

        internal static void Call(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return;
            try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Fail(mb.GetType().Name + "." + name, e.InnerException); }
        }

        internal static void Fail(string where, Exception e)
        {
            Errors.Add(e);
            Console.WriteLine("Exception in " + where + ": " + e);
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float delay) { _invokes.Add((mb, name, Time.time + delay)); }
        internal static void CancelInvoke(MonoBehaviour mb, string name) { _invokes.RemoveAll(i => i.mb == (object)mb && (name == null || i.name == name)); }
        internal static void PostMessage(string go, string method, string arg) { _messages.Add((go, method, arg)); }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in _objects.ToArray())
            {
                if (go._destroyed) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go._comps.ToArray()) if (!c._destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // As a collider fitted to the object's sprite (100 pixels a unit): the point must lie inside the sprite's rect.
        private static MonoBehaviour[] Under(Vector3 point, string message)
        {
            // Unity picks the object with a raycast against colliders; here any active object with
            // a sprite and an enabled behaviour that has the message can be hit. The one nearest
            // in x and y wins, and because the test is <=, a tie goes to the object later in the
            // list.
            GameObject best = null;
            float bestDist = float.MaxValue;
            foreach (GameObject go in _objects)
            {
                if (go._destroyed || !go.activeInHierarchy) continue;
                if (!go._comps.Any(c => c is MonoBehaviour mb && mb._on && Has(mb, message))) continue;
                Sprite sprite = go.GetComponent<SpriteRenderer>()?.sprite;
                Vector3 p = go._transform.position;
                if (sprite == null || Math.Abs(point.x - p.x) > sprite.rect.width / 200f || Math.Abs(point.y - p.y) > sprite.rect.height / 200f) continue;
                float d = Vector2.Distance(p, point);
                if (d <= bestDist) { bestDist = d; best = go; }
            }
            return best is null ? new MonoBehaviour[0] : best._comps.OfType<MonoBehaviour>().Where(mb => mb._on).ToArray();
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object obj, float t)
        {
            if (obj is null || obj._destroyed) return;
            _destroyQueue.Add((obj, Time.time + t));
        }

        private static void ProcessDestroy()
        {
            foreach (var d in _destroyQueue.Where(d => d.due <= Time.time + 1e-4f).ToArray())
            {
                _destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
            _objects.RemoveAll(g => g._destroyed);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj._destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                SendDestroy(go);
                go._transform._parent?._children.Remove(go._transform);
                MarkDestroyed(go);
            }
            else if (obj is Transform t) DestroyNow(t._go);
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb._on) { mb._on = false; Call(mb, "OnDisable", null); }
                    if (mb._awoken) Call(mb, "OnDestroy", null);
                    CancelInvoke(mb, null);
                }
                c._go._comps.Remove(c);
                c._destroyed = true;
            }
            else obj._destroyed = true;
        }

        private static void SendDestroy(GameObject go)
        {
            foreach (Component c in go._comps.ToArray()) if (c is MonoBehaviour mb && mb._awoken && !mb._destroyed) Call(mb, "OnDestroy", null);
            foreach (Transform ch in go._transform._children.ToArray()) SendDestroy(ch._go);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go._destroyed = true;
            foreach (Component c in go._comps)
            {
                c._destroyed = true;
                if (c is MonoBehaviour mb) CancelInvoke(mb, null);
            }
            foreach (Transform ch in go._transform._children) MarkDestroyed(ch._go);
        }

        // ---- instantiate ----
        internal static Object Clone(Object original, Transform parent)
        {
            if (!(original is GameObject) && !(original is Component))
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject src = original as GameObject ?? ((Component)original)._go;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject dst;
            _suspend++;
            try
            {
                dst = CloneTree(src, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
                dst.name = src.name + "(Clone)";
                dst._transform.SetParent(parent, false);
            }
            finally { _suspend--; }
            if (dst.activeInHierarchy) Activate(dst);
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name);
            map[src] = dst;
            dst._active = src._active;
            Transform st = src._transform, dt = dst._transform;
            if (st is RectTransform sr)
            {
                RectTransform dr = dst.ToRect();
                dr.sizeDelta = sr.sizeDelta;
                dt = dr;
            }
            dt.localPosition = st.localPosition; dt.localScale = st.localScale; dt.localRotation = st.localRotation;
            map[st] = dt;
            foreach (Component c in src._comps)
            {
                if (c is Transform || c._destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n._go = dst;
                dst._comps.Add(n);
                map[c] = n;
            }
            foreach (Transform ch in st._children)
            {
                GameObject cc = CloneTree(ch._go, map);
                cc._transform._parent = dt;
                dt._children.Add(cc._transform);
            }
            return dst;
        }

        private static bool IsStub(Type t) { return t.Assembly == typeof(Engine).Assembly; }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsStub(t) || Serialized(f)) yield return f;
        }

        internal static bool Serialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType);
        }

        private static bool Serializable(Type t)
        {
            // Unity does not serialize multidimensional or jagged arrays or lists of lists; this
            // check accepts them, so Instantiate copies such fields here.
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsGenericType || t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t)) return false;
            // Unity serializes a custom struct only when it is marked [Serializable]; here any
            // value type passes.
            return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to)._enabled = b._enabled;
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        private static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array a)
            {
                Array n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object x in l) n.Add(Remap(x, map));
                return n;
            }
            return v;
        }

        // ---- scene load ----
        private static void RuntimeInit(Action build)
        {
            if (_initDone) return;
            _initDone = true;
            string stubs = typeof(Engine).Assembly.GetName().Name;
            List<Assembly> asms = AppDomain.CurrentDomain.GetAssemblies().ToList();
            foreach (AssemblyName n in build.Method.Module.Assembly.GetReferencedAssemblies())
                try { asms.Add(Assembly.Load(n)); } catch (Exception) { }
            foreach (Assembly asm in asms.Distinct())
            {
                if (!asm.GetReferencedAssemblies().Any(n => n.Name == stubs)) continue;
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in types)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false)) m.Invoke(null, null);
            }
        }

        /// <summary>
        /// Unity leaves an unassigned serialized reference null; here each null serialized field of
        /// a game behaviour in a newly built scene is filled. It gets an existing game behaviour of
        /// that type if the scene has one. Otherwise it gets a new child object named after the
        /// field (carrying a new component of the field's type for component fields), a blank
        /// Sprite, or a ScriptableObject loaded from Resources by its type name.
        /// </summary>
        private static void Fill(List<GameObject> created)
        {
            var depth = new Dictionary<GameObject, int>(ReferenceEqualityComparer.Instance);
            for (int i = 0; i < created.Count; i++)
            {
                GameObject go = created[i];
                depth.TryGetValue(go, out int d);
                // A child made here gets depth one more than its owner, and owners at depth 2 or
                // more are skipped. Filling therefore nests at most two levels below the scene's
                // own objects, and objects at the last level keep their null fields.
                if (d >= 2 || go._destroyed) continue;
                foreach (Component c in go._comps.ToArray())
                {
                    if (!(c is MonoBehaviour)) continue;
                    foreach (FieldInfo f in Fields(c.GetType()))
                    {
                        if (IsStub(f.DeclaringType) || f.GetValue(c) != null) continue;
                        Type ft = f.FieldType;
                        // A game behaviour the scene already has is linked, as a scene designer would.
                        object value = go._asset || IsStub(ft) || !typeof(MonoBehaviour).IsAssignableFrom(ft) ? null : FindAll(ft).FirstOrDefault();
                        if (value != null) { }
                        else if (ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract))
                        {
                            _makingAsset = go._asset;
                            GameObject child = new GameObject(f.Name);
                            _makingAsset = false;
                            child._transform._parent = go._transform;
                            go._transform._children.Add(child._transform);
                            if (go._asset) created.Add(child);
                            depth[child] = d + 1;
                            value = ft == typeof(GameObject) ? child : (object)child.AddComponent(ft);
                        }
                        else if (ft == typeof(Sprite)) value = new Sprite { name = f.Name };
                        else if (typeof(ScriptableObject).IsAssignableFrom(ft)) value = Resources.Load(ft.Name, ft);
                        if (value != null) f.SetValue(c, value);
                    }
                }
            }
        }
    }
}
