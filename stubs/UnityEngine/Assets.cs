// Stand-in for Unity's ScriptableObject, Sprite and AudioClip (UnityEngine): data assets and blank art.
namespace UnityEngine
{
    public class ScriptableObject : Object { }

    public class Sprite : Object
    {
        public Rect rect { get; set; }
    }

    public class AudioClip : Object { }
}
