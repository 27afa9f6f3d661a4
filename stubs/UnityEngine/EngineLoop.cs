// Stand-in only (not part of Unity's API): the frame loop that Unity's player would run. The start program
// and the tests drive it; game code never calls it.
using System;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static bool inStep;

        // One frame: Time advances; Start for behaviours enabled since the last frame; FixedUpdate; Update;
        // due Invoke calls; coroutines waiting on null / WaitForSeconds / finished operations; LateUpdate;
        // end of frame (WaitForEndOfFrame, then the objects Destroy was called on).
        public static void Step(float deltaTime = 1f / 30f)
        {
            if (inStep)
            {
                throw new InvalidOperationException("EngineLoop.Step called from inside a frame");
            }
            inStep = true;
            try
            {
                Time.Advance(deltaTime);
                Lifecycle.RunStarts();
                Lifecycle.Send(m => m.FixedUpdate);
                Lifecycle.Send(m => m.Update);
                Coroutines.RunInvokes();
                Coroutines.ResumeFrame();
                Lifecycle.Send(m => m.LateUpdate);
                Coroutines.ResumeEndOfFrame();
                Lifecycle.FlushDestroys();
            }
            finally
            {
                inStep = false;
            }
        }

        public static void Run(int frames, float deltaTime = 1f / 30f)
        {
            for (int i = 0; i < frames; i++)
            {
                Step(deltaTime);
            }
        }

        // Steps frames, sleeping ~2 ms of wall time between them so background I/O can complete,
        // until done() is true (returns true) or timeoutSeconds of wall time pass (returns false).
        public static bool RunUntil(Func<bool> done, float timeoutSeconds = 10f)
        {
            var clock = Stopwatch.StartNew();
            while (true)
            {
                if (done())
                {
                    return true;
                }
                if (clock.Elapsed.TotalSeconds >= timeoutSeconds)
                {
                    return false;
                }
                Step();
                Thread.Sleep(2);
            }
        }

        // Destroys every object (OnDisable/OnDestroy are sent), drops coroutines, invokes, loaded
        // assets and bundles and unsaved PlayerPrefs, and sets Time back to 0 (test isolation).
        public static void Reset()
        {
            inStep = false;
            Lifecycle.Clear();
            Coroutines.Clear();
            Resources.Clear();
            AssetBundle.Clear();
            PlayerPrefs.Forget();
            Time.Reset();
        }
    }
}
