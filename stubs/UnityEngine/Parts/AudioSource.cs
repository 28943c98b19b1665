// Stand-in for the Unity engine (UnityEngine): an audio source as state (nothing is heard); a clip plays for its length.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        bool _playing;
        float _time;
        string _lastShot;

        public bool isPlaying => _playing;

        public void Play()
        {
            _playing = clip != null;
            _time = 0;
        }

        public void Stop() => _playing = false;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => _lastShot = clip != null ? clip.name : null;

        // Playing clip (and loop), then the last one-shot clip.
        public override string ToString()
        {
            string s = _playing ? clip.name + (loop ? " looping" : " playing") : "";
            return _lastShot != null ? (s + " shot " + _lastShot).Trim() : s;
        }

        void Update()
        {
            if (_playing && !loop && (_time += Time.unscaledDeltaTime) >= clip.length)
            {
                _playing = false;
            }
        }
    }
}
