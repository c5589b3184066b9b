/*
 * Bridges IAsyncJob to Unity coroutines by wrapping a job in a yield instruction. It also flattens
 * nested IEnumerator routines into one flat sequence of yielded values.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Vellatix
{
    public static class AsyncJobUtils
    {
        /// <summary>
        /// Returns null when start is true and Start reports false. Otherwise the instruction keeps
        /// waiting until the job is both started and done, so with start false it waits for another
        /// caller to start the job.
        /// </summary>
        public static CustomYieldInstruction AsYieldInstruction(this IAsyncJob job, bool start)
        {
            if (start && !job.Start())
                return null;
            return new WaitWhile(() => !job.started || !job.done);
        }

        public class WhileInstruction : CustomYieldInstruction
        {
            public readonly Func<bool> wait;

            public WhileInstruction(Func<bool> wait)
            {
                this.wait = wait;
            }

            public override bool keepWaiting
            {
                get
                {
                    return wait();
                }
            }
        }

        static IEnumerator C_CheckRoutineObject(object obj)
        {
            var routine = obj as IEnumerator;
            if (routine == null)
            {
                yield return obj;
                yield break;
            }
            var smartRoutine = C_SmartRoutine(routine);
            while (smartRoutine.MoveNext())
                yield return smartRoutine.Current;

        }
        /// <summary>
        /// Each value the routine yields that is itself an IEnumerator is walked recursively in
        /// place, and any other value passes straight through. Example: yields of 1, then an
        /// enumerator of 2 and 3, then 4, come out as 1, 2, 3, 4.
        /// </summary>
        public static IEnumerator C_SmartRoutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
                var children = C_CheckRoutineObject(routine.Current);
                while (children.MoveNext())
                    yield return children.Current;
            }
        }
    }
}
