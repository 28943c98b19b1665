using UnityEngine;
using Zensator;

namespace Zensator
{
    /// <summary>
    /// Base of the items that JWindow_base adds to, lists and removes from a list root.
    /// </summary>
    public class JListItem_base : MonoBehaviour
    {
    }
}
