// Stand-in for Unity's Input (UnityEngine): mouse button 0 and mousePosition, fed by Engine.Press/Move/Release.
namespace UnityEngine
{
    public static class Input
    {
        private static bool _downPending, _upPending, _down, _up;
        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Buttons other than 0 always give false, unlike Unity's right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && _down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && _up; }

        internal static void Press(Vector3 p) { mousePosition = p; _downPending = true; }
        internal static void Release(Vector3 p) { mousePosition = p; _upPending = true; }
        internal static void BeginFrame() { _down = _downPending; _up = _upPending; _downPending = _upPending = false; }
        internal static void EndFrame() { _down = _up = false; }
        internal static void Clear() { _downPending = _upPending = _down = _up = false; mousePosition = Vector3.zero; }
    }
}
