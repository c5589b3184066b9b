/*
 * Base classes for IAsyncJob. AsyncJob lets Start succeed at most once, and AsyncJobAction turns a
 * callback-style action into a job that finishes when that callback runs.
 */
using System;
using UnityEngine;

namespace Vellatix
{
    public abstract class AsyncJob : IAsyncJob
    {
        public bool started { get; private set; }
        public abstract bool done { get; }
        public virtual float progress { get { return done ? 1 : 0; } }
        protected abstract bool StartJob();

        public bool Start()
        {
            if (started)
                return false;
            // A failed StartJob leaves started false, so a later Start calls StartJob again.
            started = StartJob();
            return started;
        }
    }

    public abstract class AsyncJob<T> : AsyncJob, IAsyncJob<T>
    {
        public abstract T result { get; }
    }

    public class AsyncJobAction<T> : AsyncJob<T>
    {
        public readonly Action<Action<T>> action;

        public AsyncJobAction(Action<Action<T>> action)
        {
            this.action = action;
        }

        bool _done;
        public override bool done { get { return _done; } }

        T _result;
        public override T result { get { return _result; } }

        /// <summary>
        /// Always reports started. done and result change only when action calls the callback it
        /// was given, which may happen inside this call or later.
        /// </summary>
        protected override bool StartJob()
        {
            action(r =>
            {
                _done = true;
                _result = r;
            });
            return true;
        }
    }
}
