// Stand-in for the Unity engine (UnityEngine): a renderer as state (nothing is drawn); material gives this renderer its own copy.
namespace UnityEngine
{
    /// <summary>
    /// Nothing is drawn. The bounds here are a box the size of the lossy scale at the position, not
    /// Unity's mesh bounds.
    /// </summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        [SerializeField] Material m_Material;
        Material _own;

        public Material material
        {
            get
            {
                if (_own == null || _own != m_Material)
                {
                    _own = m_Material != null ? new Material(m_Material) : new Material();
                    m_Material = _own;
                }
                return _own;
            }
            set => _own = m_Material = value;
        }

        public virtual Bounds bounds => new Bounds(transform.position, transform.lossyScale);

        public override string ToString()
        {
            string s = enabled ? "" : "off ";
            if (m_Material != null && m_Material.color != Color.white)
            {
                s += m_Material.color.ToString();
            }
            return s.Trim();
        }
    }
}
