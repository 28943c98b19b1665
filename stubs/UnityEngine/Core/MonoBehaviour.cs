// Stand-in for the Unity engine (UnityEngine): the base of scripts; runs coroutines.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A started routine runs at once up to its first yield before StartCoroutine returns. Starting
    /// one by method name goes through Engine.FindMethod, which is told whether a value was passed.
    /// Each Stop method walks a copy of Engine.coroutines, so Stop can change that list during the
    /// scan.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        // Runs the routine at once to its first yield; null (and an error) on an inactive object.
        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, value != null);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be startDone!");
                return null;
            }
            return Begin((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }), methodName);
        }

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (!gameObj.IsLive)
            {
                Debug.LogError("Coroutine couldn't be startDone because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine, methodName);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine) => routine?.Stop();

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Engine.coroutines.ToArray())
            {
                if (c.owner == this && c.routine == routine)
                {
                    c.Stop();
                }
            }
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Engine.coroutines.ToArray())
            {
                if (c.owner == this && c.methodName == methodName)
                {
                    c.Stop();
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines.ToArray())
            {
                if (c.owner == this)
                {
                    c.Stop();
                }
            }
        }
    }
}
