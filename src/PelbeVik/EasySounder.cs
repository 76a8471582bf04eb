/*
 * Plays the coin clip once through the audio source, over any sound already playing.
 */
using UnityEngine;

namespace PelbeVik {
    public class EasySounder : Singleton<EasySounder>
    {
        [SerializeField] private AudioSource _audioSource;
        [SerializeField] private AudioClip _coinClip;

        public void PlayCoin() {
            _audioSource.PlayOneShot(_coinClip);
        }
    }
}
