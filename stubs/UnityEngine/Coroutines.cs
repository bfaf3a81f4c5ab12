// Stand-in for Unity's coroutine scheduler: Coroutine, YieldInstruction, WaitForSeconds, WaitForSecondsRealtime.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class YieldInstruction { }
public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

public abstract class CustomYieldInstruction : IEnumerator
{
    public abstract bool keepWaiting { get; }
    public object Current => null;
    public bool MoveNext() => keepWaiting;
    public virtual void Reset() { }
}
public class WaitForSecondsRealtime : CustomYieldInstruction
{
    double until = -1;
    public float waitTime { get; set; }
    public WaitForSecondsRealtime(float time) { waitTime = time; }
    public override bool keepWaiting
    {
        get
        {
            if (until < 0) until = Time.ut + waitTime;
            if (Time.ut < until - 1e-6) return true;
            until = -1;
            return false;
        }
    }
}

public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
    internal object wait;
    internal double resumeAt;
    internal int frame;
    internal bool done;
}

internal static class Coroutines
{
    internal static readonly List<Coroutine> all = new List<Coroutine>();

    // Runs to the first yield at once; a nested IEnumerator runs as part of it, a yielded Coroutine is waited for.
    internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine)
    {
        if (routine == null) throw new NullReferenceException("routine is null");
        if (!mb.Alive || !mb.go.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
            return null;
        }
        var c = new Coroutine { owner = mb };
        c.stack.Push(routine);
        all.Add(c);
        Step(c);
        return c;
    }
    internal static void Stop(MonoBehaviour mb)
    {
        foreach (var c in all) if (ReferenceEquals(c.owner, mb)) c.done = true;
    }
    static void Step(Coroutine c)
    {
        c.frame = Time.frameCount;
        c.wait = null;
        while (!c.done)
        {
            var top = c.stack.Peek();
            bool more;
            try { more = top.MoveNext(); }
            catch (Exception e) { c.done = true; Debug.LogException(e); return; }
            if (c.done) return;
            if (!more)
            {
                c.stack.Pop();
                if (c.stack.Count > 0) continue;
                c.done = true;
                foreach (var x in all.ToArray()) if (!x.done && ReferenceEquals(x.wait, c)) Step(x);
                return;
            }
            var y = top.Current;
            if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
            if (y is WaitForSeconds w) c.resumeAt = Time.t + w.seconds;
            c.wait = y;
            return;
        }
    }
    // Once a frame, after Update: resumes every coroutine whose wait is over (never in the frame it last ran).
    internal static void Tick()
    {
        for (int i = 0, n = all.Count; i < n; i++)
        {
            var c = all[i];
            if (c.done || c.frame >= Time.frameCount) continue;
            if (!c.owner.Alive || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
            // In this stub a yielded value that is not an IEnumerator, a WaitForSeconds or a
            // Coroutine, null included, resumes on the next Tick after Update, while Unity resumes
            // some instructions at other points, such as WaitForEndOfFrame at the end of the frame
            // and WaitForFixedUpdate after FixedUpdate.
            if (c.wait is WaitForSeconds ? Time.t >= c.resumeAt - 1e-6 : !(c.wait is Coroutine o) || o.done) Step(c);
        }
        all.RemoveAll(c => c.done);
    }
}
