// Stand-in for Unity's GameObject (UnityEngine): components, active state, Find by name, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _comps = new List<Component>();
        internal bool _active = true, _asset;
        internal Transform _transform;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _asset = Engine._makingAsset;
            _transform = new Transform();
            _transform._go = this;
            _comps.Add(_transform);
            if (!_asset) Engine.Register(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _active; } }
        public bool activeInHierarchy { get { return !_asset && !_destroyed && _active && (_transform._parent is null || _transform._parent._go.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (value == _active) return;
            bool was = activeInHierarchy;
            _active = value;
            if (value && activeInHierarchy) Engine.Activate(this);
            else if (!value && was) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return _transform;
            if (type == typeof(RectTransform)) return ToRect();
            Component c = (Component)Activator.CreateInstance(type, true);
            c._go = this;
            _comps.Add(c);
            if (c is UIBehaviour) ToRect();
            if (c is MonoBehaviour mb && activeInHierarchy) Engine.Wake(mb);
            return c;
        }

        internal RectTransform ToRect()
        {
            if (_transform is RectTransform r) return r;
            r = new RectTransform();
            r.CopyFrom(_transform);
            _comps[_comps.IndexOf(_transform)] = r;
            _transform._destroyed = true;
            _transform = r;
            return r;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return _comps.FirstOrDefault(c => !c._destroyed && type.IsInstanceOfType(c)); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        private static void Collect<T>(GameObject go, bool inactive, List<T> list)
        {
            if (!inactive && !go._active) return;
            foreach (Component c in go._comps) if (!c._destroyed && c is T t) list.Add(t);
            foreach (Transform ch in go._transform._children.ToArray()) Collect(ch._go, inactive, list);
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in _comps.ToArray()) if (c is MonoBehaviour mb && !mb._destroyed) Engine.Call(mb, methodName, value);
        }

        /// <summary>
        /// Matches the whole name only; Unity's Find also accepts a slash-separated path.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine._objects.FirstOrDefault(g => !g._destroyed && g.activeInHierarchy && g.name == name);
        }
    }
}
