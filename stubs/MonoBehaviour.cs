// Stand-in for Unity's UnityEngine.MonoBehaviour and UnityEngine.Coroutine: a plain implementation so the game runs without the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // An inactive object gets null here with nothing logged; Unity also returns null but
            // logs an error that the coroutine could not be started.
            if (!gameObject.activeInHierarchy) return null;
            var c = new Coroutine(this, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray()) c.Stop();
        }

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        internal int lastFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        // Runs to the next yield; whatever is yielded waits a frame.
        internal void Step()
        {
            lastFrame = Time.frameCount;
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Engine.Report(e); Stop(); return; }
            if (!more) Stop();
        }
    }
}
