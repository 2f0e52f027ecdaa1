/*
 * Wraps an array of AudioOutput objects and passes each call on to every element. Construction
 * initialises them, and listeners are added to or removed from all of them together. Each output's
 * sample buffer is set by Id, tested and cleared, and playback is started, stopped or paused
 * together. Every member first checks that the array exists and that HasAudioSource holds, so one
 * null output or missing AudioSource turns all of them into no-ops.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UMP {
    internal class AudioOutputHolder
    {
        /// <summary>
        /// May stay null, and each member then treats the holder as having nothing to do.
        /// </summary>
        private AudioOutput[] audioOutputs = null;

        public AudioOutput[] AudioOutputs
        {
            get
            {
                return audioOutputs;
            }
        }

        /// <summary>
        /// Builds a new array on each read; it is empty when the array is null or any output lacks
        /// an AudioSource.
        /// </summary>
        public AudioSource[] Sources
        {
            get
            {
                var result = new List<AudioSource>();

                if (audioOutputs != null && HasAudioSource)
                {

                    foreach (var ao in audioOutputs)
                    {
                        result.Add(ao.AudioSource);
                    }

                }

                return result.ToArray();
            }
        }


        /// <summary>
        /// The same delegate is added to every output, so it is invoked from each output
        /// separately.
        /// </summary>
        public void SubscribeOnUpdateListener(Action<int, float[], AudioOutput.AudioChannels> listener)
        {
            if (audioOutputs != null && HasAudioSource)
            {
                foreach (var ao in audioOutputs)
                {
                    ao.AudioFilterReadListener += listener;
                }
            }
        }


        /// <summary>
        /// Init runs only when every output has an AudioSource; otherwise the outputs are stored
        /// but left uninitialised.
        /// </summary>
        public AudioOutputHolder(AudioOutput[] audioOutputs)
        {
            this.audioOutputs = audioOutputs;
            if (audioOutputs != null && HasAudioSource)
            {
                foreach (var ao in audioOutputs)
                {
                    ao.Init();
                }
            }

        }

        public void UnSubscribeAllListeners()
        {
            if (audioOutputs != null && HasAudioSource)
            {
                foreach (var ao in audioOutputs)
                {
                    ao.RemoveAllListeners();
                }
            }

        }

        /// <summary>
        /// Returns true when the gate fails, since nothing is checked then; otherwise returns false
        /// as soon as any output's Data is null, so outputs holding Data [buffer, null] give false.
        /// </summary>
        public bool HasData
        {
            get
            {
                if (audioOutputs != null && HasAudioSource)
                {

                    foreach (var ao in audioOutputs)
                    {
                        if (ao.Data == null) { return false; };
                    }

                }
                return true;
            }
        }

        /// <summary>
        /// Stores the buffer on the first output whose Id matches and stops there, so later outputs
        /// with a duplicate id are left unchanged; returns false when no Id matches or the gate
        /// fails.
        /// </summary>
        public bool TrySetData(int id, float[] data) {
            if (audioOutputs != null && HasAudioSource)
            {

                foreach (var ao in audioOutputs)
                {
                    if (ao.Id == id)
                    {
                        ao.Data = data;
                        return true;
                    }
                }

            }
            return false;
        }

        public void ResetData()
        {
            if (audioOutputs != null && HasAudioSource)
            {

                foreach (var ao in audioOutputs)
                {
                    ao.Data = null;
                }

            }
        }

        public void Play()
        {
            if (audioOutputs != null && HasAudioSource)
            {

                foreach (var ao in audioOutputs)
                {
                    ao.Play();
                }

            }
        }

        public void Stop()
        {
            if (audioOutputs != null && HasAudioSource)
            {

                foreach (var ao in audioOutputs)
                {
                    ao.Stop();
                }

            }
        }

        public void Pause()
        {
            if (audioOutputs != null && HasAudioSource)
            {

                foreach (var ao in audioOutputs)
                {
                    ao.Pause();
                }

            }
        }

        /// <summary>
        /// Runs the same per-output Stop loop as Stop.
        /// </summary>
        public void StopAll()
        {
            if (audioOutputs != null && HasAudioSource)
            {

                foreach (var ao in audioOutputs)
                {
                    ao.Stop();
                }

            }
        }

        /// <summary>
        /// Runs the same per-output Pause loop as Pause.
        /// </summary>
        public void PauseAll()
        {
            if (audioOutputs != null && HasAudioSource)
            {

                foreach (var ao in audioOutputs)
                {
                    ao.Pause();
                }

            }
        }

        /// <summary>
        /// A null or empty array yields true, and any null entry or entry with a null AudioSource
        /// yields false; every other member uses this as its gate.
        /// </summary>
        public bool HasAudioSource
        {
            get
            {
                if (audioOutputs != null)
                {
                    foreach (var ao in audioOutputs)
                    {
                        if (ao == null || ao.AudioSource == null)
                            return false;
                    }
                }
                return true;
            }
        }
    }
}
