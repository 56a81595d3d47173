using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading;

namespace Drareria
{
    /// <summary>
    /// Runs work on a background worker thread and hands results back to the main thread: what is queued with
    /// QueueOnMainThread runs in the Update of a kept "Loom" object, then one low-priority action per frame.
    /// </summary>
    public class Loom : MonoBehaviour
    {
        static readonly Thread mainThread = Thread.CurrentThread;
        static Loom current;
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        static Thread worker;
        static readonly List<Action> queued = new List<Action>();
        static readonly Queue<Action> lowPriority = new Queue<Action>();

        public static bool IsMainThread { get { return Thread.CurrentThread == mainThread; } }

        static void Initialize()
        {
            if (IsMainThread && current == null)
            {
                GameObject go = new GameObject("Loom");
                DontDestroyOnLoad(go);
                current = go.AddComponent<Loom>();
            }
            lock (work)
            {
                if (worker == null)
                {
                    worker = new Thread(Work) { IsBackground = true, Name = "Loom" };
                    worker.Start();
                }
            }
        }

        static void Work()
        {
            foreach (Action a in work.GetConsumingEnumerable())
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    QueueOnMainThread(() => Debug.LogException(e));
                }
            }
        }

        public static void RunAsync(Action a)
        {
            Initialize();
            work.Add(a);
        }

        /// <summary>
        /// Runs a on the worker; the coroutine ends on the first frame after a has finished.
        /// </summary>
        public static IEnumerator RunAsyncCoroutine(Action a)
        {
            ManualResetEventSlim done = new ManualResetEventSlim();
            RunAsync(() =>
            {
                try
                {
                    a();
                }
                finally
                {
                    done.Set();
                }
            });
            while (!done.IsSet)
            {
                yield return null;
            }
        }

        public static void QueueOnMainThread(Action a)
        {
            Initialize();
            lock (queued)
            {
                queued.Add(a);
            }
        }

        /// <summary>
        /// Runs a on the main thread when nothing more urgent is queued, one such action per frame.
        /// </summary>
        public static void RunLowPriority(Action a)
        {
            Initialize();
            lock (queued)
            {
                lowPriority.Enqueue(a);
            }
        }

        void Update()
        {
            Action[] now;
            Action low = null;
            lock (queued)
            {
                now = queued.ToArray();
                queued.Clear();
                if (now.Length == 0 && lowPriority.Count > 0)
                {
                    low = lowPriority.Dequeue();
                }
            }
            foreach (Action a in now)
            {
                Run(a);
            }
            if (low != null)
            {
                Run(low);
            }
        }

        // One failing action is logged and does not stop the others.
        static void Run(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
