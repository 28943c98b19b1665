// Stand-in for the Unity engine (UnityEngine): a running coroutine and what it waits for.
using System;
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        internal bool done;
        object wait;
        double resumeAt;
        internal int frame;
        Coroutine waiter;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
            Engine.coroutines.Add(this);
        }

        internal void Stop()
        {
            done = true;
            Engine.coroutines.Remove(this);
        }

        // Ready to go on: what it yielded is over.
        internal bool Ready
        {
            get
            {
                switch (wait)
                {
                    case WaitForSeconds _:
                        return Time.timeAsDouble >= resumeAt - 1e-6;
                    case CustomYieldInstruction y:
                        return !y.keepWaiting;
                    case AsyncOperation op:
                        return op.isDone;
                    case Coroutine c:
                        return c.done;
                    default:
                        return true;
                }
            }
        }

        // Runs to the next yield; a finished coroutine resumes the one waiting on it at once.
        internal void Step()
        {
            bool more;
            frame = Time.frameCount;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (done)
            {
                return;
            }
            if (!more)
            {
                Stop();
                if (waiter != null && !waiter.done && waiter.wait == this)
                {
                    waiter.wait = null;
                    waiter.Step();
                }
                return;
            }
            wait = routine.Current;
            if (wait is WaitForSeconds w)
            {
                resumeAt = Time.timeAsDouble + w.seconds;
            }
            else if (wait is IEnumerator nested && !(wait is CustomYieldInstruction))
            {
                Coroutine c = new Coroutine(owner, nested, null);
                wait = c;
                c.waiter = this;
                c.Step();
            }
            else if (wait is Coroutine c && !c.done)
            {
                c.waiter = this;
            }
        }
    }
}
