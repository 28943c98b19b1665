// Stand-in for the Unity engine (UnityEngine): a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField]
        bool m_Enabled = true;

        // A change on an active object sends OnEnable or OnDisable.
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    Engine.Refresh(gameObj, false);
                }
            }
        }

        public bool isActiveAndEnabled => m_Enabled && gameObj.IsLive;

        internal override bool Enabled => m_Enabled;
    }
}
