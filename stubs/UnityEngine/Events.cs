// Stand-in for Unity's UnityEngine.Events namespace: the game only imports it; a namespace needs one type to exist.
namespace UnityEngine.Events
{
    internal delegate void UnityAction();
}
