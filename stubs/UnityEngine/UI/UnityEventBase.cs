// Stand-in for the Unity engine (UnityEngine.Events): the base of events; persistent calls (target, method name,
// optional argument) are what a scene or prefab holds, so Instantiate copies them with their targets remapped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        // Host: wires the event as the inspector would: target's public method, with a fixed argument
        // (an Object, or a value given as a string or number) or else the event's own argument.
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            m_PersistentCalls.Add(new PersistentCall
            {
                target = target,
                methodName = methodName,
                objectArgument = argument as Object,
                argument = argument is Object ? null : Convert.ToString(argument, CultureInfo.InvariantCulture)
            });
        }

        protected void InvokePersistent(object dynamicArgument)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call.target == null)
                {
                    continue;
                }
                MethodInfo method = null;
                foreach (MethodInfo m in call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name == call.methodName && n <= 1 && (method == null || n == (call.HasArgument ? 1 : 0)))
                    {
                        method = m;
                    }
                }
                if (method == null)
                {
                    throw new MissingMethodException(call.target.GetType().Name, call.methodName);
                }
                ParameterInfo[] ps = method.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { call.Argument(ps[0].ParameterType, dynamicArgument) };
                try
                {
                    method.Invoke(call.target, args);
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        [Serializable]
        public class PersistentCall
        {
            public Object target;
            public string methodName;
            public Object objectArgument;
            public string argument;

            internal bool HasArgument => objectArgument != null || argument != null;

            internal object Argument(Type type, object dynamicArgument)
            {
                if (objectArgument != null)
                {
                    return objectArgument;
                }
                if (argument == null)
                {
                    return dynamicArgument;
                }
                return type.IsEnum ? Enum.Parse(type, argument) : Convert.ChangeType(argument, type, CultureInfo.InvariantCulture);
            }
        }
    }
}
