// Stand-in for Unity's UnityWebRequest (UnityEngine.Networking): imported only; no network here.
namespace UnityEngine.Networking
{
    public class UnityWebRequest { }
}
