using System;
using System.Collections.Generic;
using UnityEngine;
using Zensator;

namespace Zensator
{
    /// <summary>
    /// Runs actions after a delay in game time (Time.deltaTime, so a paused game waits too).
    /// </summary>
    public class JScheduler : SingletonDonDestoryMono<JScheduler>
    {
        private List<JScheduledEvent> _events = new List<JScheduledEvent>();

        public JScheduledEvent Schedule(float delay, Action action)
        {
            var scheduledEvent = new JScheduledEvent(delay, action);
            _events.Add(scheduledEvent);
            return scheduledEvent;
        }

        /// <summary>
        /// The argument is bound now, so a loop variable keeps the value it had at this call.
        /// </summary>
        public JScheduledEvent Schedule<T>(float delay, Action<T> action, T arg)
        {
            return Schedule(delay, () => action(arg));
        }

        private void Update()
        {
            // A copy, so an action may schedule another one.
            foreach (var scheduledEvent in _events.ToArray())
            {
                scheduledEvent.Tick(Time.deltaTime);
            }
            _events.RemoveAll(scheduledEvent => !scheduledEvent.IsPlay);
        }
    }
}
