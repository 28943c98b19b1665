using UnityEngine;
using Zensator;

namespace Zensator
{
    /// <summary>
    /// Base of the framework's behaviours. Awake and OnEnable are virtual so windows can extend
    /// them; an override calls the base first.
    /// </summary>
    public class JObject : MonoBehaviour
    {
        public virtual void Awake()
        {
        }

        public virtual void OnEnable()
        {
        }
    }
}
