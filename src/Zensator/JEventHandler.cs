using System;
using System.Collections.Generic;
using Zensator;

namespace Zensator
{
    /// <summary>
    /// Named events. A handler only receives events raised with the same argument type.
    /// </summary>
    public static class JEventHandler
    {
        private static Dictionary<string, List<Delegate>> _handlers = new Dictionary<string, List<Delegate>>();

        public static void AddEvent<T>(string name, Action<T> handler)
        {
            if (!_handlers.ContainsKey(name))
                _handlers.Add(name, new List<Delegate>());

            _handlers[name].Add(handler);
        }

        public static void ExecuteEvent<T>(string name, T arg)
        {
            if (!_handlers.ContainsKey(name))
                return;

            // A copy, so a handler may register another one.
            foreach (Delegate handler in _handlers[name].ToArray())
            {
                (handler as Action<T>)?.Invoke(arg);
            }
        }
    }
}
