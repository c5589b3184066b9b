// Stand-in for the Unity engine (UnityEngine): coroutines and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine {
    /// <summary>
    /// Imitates Unity's coroutines. Each Coroutine keeps a stack of nested enumerators and runs up
    /// to its first wait when started; Resume steps it again once its yield instruction is ready.
    /// </summary>
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction {
        internal readonly float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>Runs as a nested routine: the coroutine waits a frame at a time while keepWaiting.</summary>
    public abstract class CustomYieldInstruction : IEnumerator {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction {
        float _until = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting {
            get {
                if (_until < 0f) _until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < _until) return true;
                _until = -1f;
                return false;
            }
        }
    }
    public sealed class WaitWhile : CustomYieldInstruction {
        readonly Func<bool> _predicate;
        public WaitWhile(Func<bool> predicate) { _predicate = predicate; }
        public override bool keepWaiting => _predicate();
    }
    public sealed class WaitUntil : CustomYieldInstruction {
        readonly Func<bool> _predicate;
        public WaitUntil(Func<bool> predicate) { _predicate = predicate; }
        public override bool keepWaiting => !_predicate();
    }

    /// <summary>An operation that ends later. The maker calls SetDone(), or sets isDoneCheck to be polled
    /// (from the main thread, e.g. by a waiting coroutine).</summary>
    public class AsyncOperation : YieldInstruction {
        bool _done;
        Action<AsyncOperation> _completed;
        internal Func<bool> isDoneCheck;
        public bool isDone { get { if (!_done && isDoneCheck != null && isDoneCheck()) SetDone(); return _done; } }
        /// <summary>
        /// Jumps straight from 0 to 1, unlike Unity, which reports partial progress while the
        /// operation runs.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public int priority { get; set; }
        /// <summary>
        /// Stored but never read, unlike Unity, where false holds a scene load just short of done
        /// and keeps isDone false.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed {
            add { if (isDone) value(this); else _completed += value; }
            remove { _completed -= value; }
        }
        internal void SetDone() {
            if (_done) return;
            _done = true;
            var c = _completed;
            _completed = null;
            c?.Invoke(this);
        }
    }

    public sealed class Coroutine : YieldInstruction {
        internal static readonly List<Coroutine> all = new List<Coroutine>();
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        object _wait;
        int _waitFrame;
        float _waitUntil;
        internal bool done;
        Coroutine() { }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName) {
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            c._stack.Push(routine);
            all.Add(c);
            c.Step();
            return c;
        }
        internal static void StopAll(MonoBehaviour owner, Func<Coroutine, bool> which) {
            foreach (var c in all.ToArray()) if (c.owner == (object)owner && which(c)) c.Stop();
        }
        void Stop() { done = true; all.Remove(this); }

        /// <summary>Runs the routine (and the routines it yields) up to the next instruction that waits.</summary>
        void Step() {
            while (!done) {
                var top = _stack.Peek();
                bool more;
                try { more = top.MoveNext(); } catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (done) return;
                if (!more) {
                    _stack.Pop();
                    if (_stack.Count == 0) Stop();
                    continue;
                }
                if (top.Current is IEnumerator nested) { _stack.Push(nested); continue; }
                _wait = top.Current;
                _waitFrame = Time.frameCount;
                if (_wait is WaitForSeconds w) _waitUntil = Time.time + w._seconds;
                return;
            }
        }
        bool Ready(bool endOfFrame) {
            if (_wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            switch (_wait) {
                case WaitForSeconds _: return Time.frameCount > _waitFrame && Time.time >= _waitUntil;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                // Covers yield null and also WaitForFixedUpdate, which resumes here in the
                // after-Update pass of a later frame, unlike Unity, which resumes it after the
                // next physics step.
                default: return Time.frameCount > _waitFrame;
            }
        }
        /// <summary>Resumes every coroutine whose wait is over: the pass after Update, or the end-of-frame pass.</summary>
        internal static void Resume(bool endOfFrame) {
            foreach (var c in all.ToArray()) if (!c.done && c.Ready(endOfFrame)) c.Step();
        }
    }
}
