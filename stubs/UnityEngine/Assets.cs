// Stand-in for Unity's ScriptableObject, Sprite and AudioClip (UnityEngine): data assets and blank art.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject o = (ScriptableObject)Activator.CreateInstance(type, true);
            o.name = type.Name;
            return o;
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; set; }
    }

    public class AudioClip : Object { }
}
