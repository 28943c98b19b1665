using System;
using Zensator;

namespace Zensator
{
    /// <summary>
    /// An action waiting in JScheduler. IsPlay is true until it has run or been stopped.
    /// </summary>
    public class JScheduledEvent
    {
        private float _remainTime;
        private Action _action;

        public bool IsPlay { get; private set; }

        public JScheduledEvent(float delay, Action action)
        {
            _remainTime = delay;
            _action = action;
            IsPlay = true;
        }

        public void Stop()
        {
            IsPlay = false;
        }

        /// <summary>
        /// Called by JScheduler every frame with the game time that passed.
        /// </summary>
        internal void Tick(float deltaTime)
        {
            if (!IsPlay)
                return;

            _remainTime -= deltaTime;
            if (_remainTime > 0f)
                return;

            IsPlay = false;
            _action?.Invoke();
        }
    }
}
