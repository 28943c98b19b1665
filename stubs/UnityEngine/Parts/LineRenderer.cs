// Stand-in for the Unity engine (UnityEngine): a line renderer's points as state.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The points are only stored and read back; unlike Unity, no line is drawn.
    /// </summary>
    public class LineRenderer : Renderer
    {
        [SerializeField] List<Vector3> m_Positions = new List<Vector3>();

        public int positionCount
        {
            get => m_Positions.Count;
            set
            {
                while (m_Positions.Count < value)
                {
                    m_Positions.Add(Vector3.zero);
                }
                m_Positions.RemoveRange(value, m_Positions.Count - value);
            }
        }

        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;

        public Vector3 GetPosition(int index) => m_Positions[index];

        public override string ToString() => (enabled ? "" : "off ") + positionCount + " points";
    }
}
