// Stand-in for BestHTTP's HTTPManager: hands finished requests to their callbacks on the main thread.
using System;
using System.Collections.Concurrent;
using UnityEngine;

namespace BestHTTP
{
    public static class HTTPManager
    {
        private static readonly ConcurrentQueue<Action> finished = new ConcurrentQueue<Action>();
        private static HTTPUpdateDelegator delegator;

        /// <summary>Runs the callbacks of the requests that finished before this call; called every frame.</summary>
        public static void OnUpdate()
        {
            int count = finished.Count;
            for (int i = 0; i < count && finished.TryDequeue(out Action done); i++)
                done();
        }

        internal static void Finished(Action done)
        {
            finished.Enqueue(done);
        }

        // The hidden object whose Update pumps OnUpdate; made again if it was destroyed.
        internal static void EnsureUpdateDelegator()
        {
            if (delegator == null)
                delegator = new GameObject("HTTPUpdateDelegator").AddComponent<HTTPUpdateDelegator>();
        }
    }
}
