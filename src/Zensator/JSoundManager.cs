/*
 * Calls Resources.Load for the clip on every request, and a missing clip only logs a warning,
 * after which the request does nothing. Awake adds the two AudioSource components that the play
 * methods use, so it has to run before any of them. Effects all go through PlayOneShot on one
 * shared source, so several can overlap, and a delayed effect runs as a coroutine on this object.
 */
using System.Collections;
using UnityEngine;
using Zensator;

namespace Zensator
{
    /// <summary>
    /// Plays the clips at Resources "Sounds/" + key: effects once on one source, the BGM looped on
    /// its own source, a new BGM replacing the one before.
    /// </summary>
    public class JSoundManager : SingletonDonDestoryMono<JSoundManager>
    {
        public const string SoundPath = "Sounds/";

        private AudioSource _effectSource;
        private AudioSource _bgmSource;

        protected override void Awake()
        {
            base.Awake();
            _effectSource = gameObject.AddComponent<AudioSource>();
            _bgmSource = gameObject.AddComponent<AudioSource>();
            _bgmSource.loop = true;
        }

        /// <summary>
        /// A delay of zero or less plays the clip at once. A positive delay is waited out with
        /// WaitForSeconds, which follows scaled game time, and the clip is loaded before the wait
        /// starts.
        /// </summary>
        public void PlayEffectSync(string key, float volume = 1f, float delay = 0f)
        {
            AudioClip clip = loadClip(key);
            if (clip == null)
                return;

            if (delay > 0f)
                StartCoroutine(playEffectDelayed(clip, volume, delay));
            else
                _effectSource.PlayOneShot(clip, volume);
        }

        public void PlayBGM(string key)
        {
            AudioClip clip = loadClip(key);
            if (clip == null)
                return;

            _bgmSource.Stop();
            _bgmSource.clip = clip;
            _bgmSource.Play();
        }

        private IEnumerator playEffectDelayed(AudioClip clip, float volume, float delay)
        {
            yield return new WaitForSeconds(delay);
            _effectSource.PlayOneShot(clip, volume);
        }

        private AudioClip loadClip(string key)
        {
            AudioClip clip = Resources.Load<AudioClip>(SoundPath + key);
            if (clip == null)
                Debug.LogWarning("Sound not found: " + SoundPath + key);
            return clip;
        }
    }
}
