// Stand-in for Unity's Component, Behaviour and MonoBehaviour (UnityEngine): owner object, enabled, Invoke by name.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _go;

        public GameObject gameObject { get { return _go; } }
        public Transform transform { get { return _go._transform; } }
        public override string name { get { return _go.name; } set { _go.name = value; } }

        public T GetComponent<T>() { return _go.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return _go.GetComponentInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb) Engine.EnabledChanged(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _started, _on;

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
    }
}
