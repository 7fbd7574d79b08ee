// Stand-in for More Effective Coroutines (MEC): IEnumerator<float> coroutines stepped by Engine frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MEC
{
    public struct CoroutineHandle
    {
        internal readonly int _id;
        internal CoroutineHandle(int id) { _id = id; }
    }

    public static class Timing
    {
        private class Routine { public int id; public IEnumerator<float> e; public float resume; public int frame; }

        private static readonly List<Routine> _routines = new List<Routine>();
        private static int _nextId;

        public static float LocalTime { get { return Time.time; } }

        // The time to resume at; the runner resumes the coroutine once the clock reaches it.
        public static float WaitForSeconds(float waitTime) { return LocalTime + waitTime; }

        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
        {
            Routine r = new Routine { id = ++_nextId, e = coroutine };
            _routines.Add(r);
            Move(r);
            return new CoroutineHandle(r.id);
        }

        public static int KillCoroutines(CoroutineHandle handle) { return _routines.RemoveAll(r => r.id == handle._id); }

        internal static void Step()
        {
            foreach (Routine r in _routines.ToArray())
                if (_routines.Contains(r) && LocalTime + 1e-4f >= r.resume && r.frame != Time.frameCount) Move(r);
        }

        internal static void Clear() { _routines.Clear(); }

        private static void Move(Routine r)
        {
            bool more;
            r.frame = Time.frameCount;
            try { more = r.e.MoveNext(); }
            catch (Exception e) { Engine.Fail("coroutine", e); more = false; }
            if (!more) { _routines.Remove(r); return; }
            r.resume = float.IsNaN(r.e.Current) ? LocalTime : r.e.Current;
        }
    }
}
