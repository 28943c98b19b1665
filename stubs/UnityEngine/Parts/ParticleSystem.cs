// Stand-in for the Unity engine (UnityEngine): a particle system as state: playing or not; a stop runs its stop action.
namespace UnityEngine
{
    /// <summary>
    /// No particles exist here. A system is only a playing flag and a timer, which Update advances
    /// while it plays.
    /// </summary>
    public enum ParticleSystemStopAction
    {
        None,
        Disable,
        Destroy,
        Callback
    }

    public class ParticleSystem : Component
    {
        [SerializeField] bool m_Loop = true;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] float m_Duration = 5;
        [SerializeField] ParticleSystemStopAction m_StopAction;
        bool _playing;
        float _time;

        public MainModule main => new MainModule(this);
        public bool isPlaying => _playing;

        public void Play()
        {
            _playing = true;
            _time = 0;
        }

        public void Stop()
        {
            if (!_playing)
            {
                return;
            }
            _playing = false;
            // The stop action runs at once, unlike Unity, which waits for the last particle to
            // die. Callback sends nothing here.
            if (m_StopAction == ParticleSystemStopAction.Destroy)
            {
                Destroy(gameObject);
            }
            else if (m_StopAction == ParticleSystemStopAction.Disable)
            {
                gameObject.SetActive(false);
            }
        }

        public override string ToString() => _playing ? "playing" : "stopped";

        void OnEnable()
        {
            if (m_PlayOnAwake)
            {
                Play();
            }
        }

        // A system that does not loop stops after its duration.
        void Update()
        {
            if (_playing && !m_Loop && (_time += Time.deltaTime) >= m_Duration)
            {
                Stop();
            }
        }

        public struct MainModule
        {
            readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public bool loop
            {
                get => _system.m_Loop;
                set => _system.m_Loop = value;
            }

            public ParticleSystemStopAction stopAction
            {
                get => _system.m_StopAction;
                set => _system.m_StopAction = value;
            }
        }
    }
}
