// Stand-in for the Unity engine (UnityEngine): a sound clip (a name and a length); the host makes blank ones.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        AudioClip()
        {
        }

        // Host: a blank placeholder clip.
        public static AudioClip Create(string name, float length = 1)
        {
            return new AudioClip { name = name, length = length };
        }
    }
}
