// Stand-in for Universal Media Player's audio output component (UMP.AudioOutput): an id, a sample buffer and a read listener over the AudioSource on the same GameObject.
using System;
using System.Threading;
using UnityEngine;

namespace UMP
{
    public class AudioOutput : MonoBehaviour
    {
        public enum AudioChannels
        {
            Mono = 1,
            Stereo = 2
        }

        private static int lastId;

        private AudioSource audioSource;

        public event Action<int, float[], AudioChannels> AudioFilterReadListener;

        public AudioSource AudioSource
        {
            get
            {
                if (audioSource == null)
                {
                    audioSource = GetComponent<AudioSource>();
                }
                return audioSource;
            }
        }

        /// <summary>
        /// Unique among outputs in this process; assigned by the first Init.
        /// </summary>
        public int Id { get; private set; }

        public float[] Data { get; set; }

        public void Init()
        {
            if (Id == 0)
            {
                Id = Interlocked.Increment(ref lastId);
            }
            audioSource = GetComponent<AudioSource>();
        }

        public void RemoveAllListeners()
        {
            AudioFilterReadListener = null;
        }

        public void Play()
        {
            AudioSource.Play();
        }

        public void Stop()
        {
            AudioSource.Stop();
        }

        public void Pause()
        {
            AudioSource.Pause();
        }

        private void OnAudioFilterRead(float[] data, int channels)
        {
            Action<int, float[], AudioChannels> listener = AudioFilterReadListener;
            if (listener != null)
            {
                listener(Id, data, channels == 1 ? AudioChannels.Mono : AudioChannels.Stereo);
            }
        }
    }
}
