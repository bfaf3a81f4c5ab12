// Stand-in for Unity's player loop and UnityEngine.Time: the host drives frames of 1/60 s.
using System;

namespace UnityEngine;

public static class PlayerLoop
{
    public static event Action TweenUpdate;
    public static event Action Resetting;

    /// <summary>One frame: time, Starts, FixedUpdates (each followed by the physics step), Updates, coroutines, TweenUpdate,
    /// LateUpdates, a pending scene load. Deferred destroys happen, as in Unity, after each fixed step, after the coroutines
    /// and at the end of the frame (before and after the load).</summary>
    public static void Frame()
    {
        Time.frameCount++;
        Time.udt = 1f / 60f;
        Time.ut += 1.0 / 60.0;
        Time.dt = Time.udt * Time.timeScale;
        Time.t += Time.timeScale / 60.0;
        Engine.RunStarts();
        while (Time.ft + Time.fixedDeltaTime <= Time.t + 1e-7)
        {
            Time.ft += Time.fixedDeltaTime;
            Time.inFixed = true;
            try
            {
                Engine.RunStarts();
                Engine.Phase(0);
                Rigidbody.Step(Time.fixedDeltaTime);
            }
            finally { Time.inFixed = false; }
            Engine.ProcessDestroys();
        }
        Engine.RunStarts();
        Engine.Phase(1);
        Coroutines.Tick();
        Engine.ProcessDestroys();
        try { TweenUpdate?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
        Engine.RunStarts();
        Engine.Phase(2);
        Engine.ProcessDestroys();
        if (Engine.pendingScene != null) { Engine.LoadNow(Engine.pendingScene); Engine.ProcessDestroys(); }
        Engine.Compact();
    }

    /// <summary>Frames until that much unscaled time has passed (at least one).</summary>
    public static void Run(float seconds)
    {
        double end = Time.ut + seconds - 1e-6;
        do Frame(); while (Time.ut < end);
    }

    /// <summary>Destroys every object (no messages), clears coroutines and pending loads, time back to 0, timeScale 1; raises Resetting.</summary>
    public static void Reset()
    {
        Engine.Reset();
        Time.t = Time.ut = Time.ft = 0;
        Time.dt = Time.udt = 0;
        Time.frameCount = 0;
        Time.timeScale = 1;
        Time.inFixed = false;
        Application.targetFrameRate = -1;
        EventSystems.EventSystem.current = null;
        Resetting?.Invoke();
    }
}

public static class Time
{
    internal static double t, ut, ft;
    internal static float dt, udt;
    internal static bool inFixed;
    public static float time => (float)(inFixed ? ft : t);
    public static float deltaTime => inFixed ? fixedDeltaTime : dt;
    public static float unscaledTime => (float)ut;
    public static float unscaledDeltaTime => udt;
    public static float timeScale { get; set; } = 1f;
    public static float fixedDeltaTime { get; set; } = 0.02f;
    public static int frameCount { get; internal set; }
}
