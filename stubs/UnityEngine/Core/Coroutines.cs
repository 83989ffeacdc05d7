// Stand-in plumbing (not engine API): runs coroutines. A coroutine runs at once up to its first yield, then
// resumes after Update each frame: null waits a frame, WaitForSeconds counts scaled time,
// WaitForSecondsRealtime real time, WaitForEndOfFrame resumes after LateUpdate, WaitUntil/WaitWhile test
// each frame, a nested IEnumerator or Coroutine runs to its end first. A coroutine stops when its object
// is destroyed or deactivated.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandIn
{
    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static void Clear() { running.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(Coroutine co) { if (co != null) { co.done = true; running.Remove(co); } }
        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in running.ToArray()) if (co.owner == owner && co.routine == routine) Stop(co);
        }
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running.ToArray()) if (ReferenceEquals(co.owner, owner)) Stop(co);
        }
        // deactivating the object stops its coroutines (disabling the script alone does not)
        internal static void StopInactive(MonoBehaviour owner)
        {
            if (owner.gameObject.activeInHierarchy && !owner.destroyed) return;
            StopAll(owner);
        }

        static void Advance(Coroutine co)
        {
            if (co.done) return;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (System.Exception ex)
            {
                Loop.ReportException(ex, co.owner, "coroutine");
                more = false;
            }
            if (!more) { co.done = true; running.Remove(co); return; }
            object y = co.routine.Current;
            co.waitingFor = y;
            co.yieldFrame = Time.frameCount;
            if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
            else if (y is WaitForSecondsRealtime r) co.resumeAt = Time.realtimeSinceStartup + r.waitTime;
            else if (y is IEnumerator nested && !(y is CustomYieldInstruction)) co.waitingFor = Start(co.owner, nested);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object y = co.waitingFor;
            if (y is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (y == null) return Time.frameCount > co.yieldFrame;
            if (y is WaitForSeconds) return Time.time >= co.resumeAt - 1e-5f;
            if (y is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= co.resumeAt - 1e-5f;
            if (y is WaitUntil u) return u.predicate();
            if (y is WaitWhile ww) return !ww.predicate();
            if (y is Coroutine inner) return inner.done;
            return true;
        }

        internal static void Tick(bool endOfFrame)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done || !running.Contains(co)) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { Stop(co); continue; }
                if (Ready(co, endOfFrame)) Advance(co);
            }
        }
    }
}
