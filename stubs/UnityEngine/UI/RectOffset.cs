// Stand-in for the Unity engine (UnityEngine): padding on four sides.
using System;

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        public int left;
        public int right;
        public int top;
    }
}
