// Stand-in for Unity's Camera (UnityEngine): screen and world share x and y.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return (Camera)Engine.FindAll(typeof(Camera)).FirstOrDefault() ?? new GameObject("Main Camera").AddComponent<Camera>(); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3(p.x, p.y, transform.position.z + p.z); }
    }
}
