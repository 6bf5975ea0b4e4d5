// Stand-in for UnityEngine.AudioClip and AudioSource. There is no sound device: a source records what it plays
// (the current clip, whether it is playing, its volume and loop flag, and the names of all clips played) so the
// host and tests can read it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A blank placeholder clip; `length` is how long a play of it lasts (real time, default 1 s).
    public sealed class AudioClip : Object
    {
        public AudioClip() { }
        public AudioClip(string name) => this.name = name;
        public float length { get; set; } = 1f;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        // Every clip started on this source, in order (Play and PlayOneShot alike).
        public readonly List<string> history = new List<string>();

        [NonSerialized] bool _playing;
        [NonSerialized] float _playedFor;

        public bool isPlaying => _playing;

        public void Play()
        {
            if (clip == null) return;
            _playing = true;
            _playedFor = 0;
            history.Add(clip.name);
        }

        public void Stop() => _playing = false;

        // A one-shot plays over the current clip and does not change clip or isPlaying.
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null) history.Add(clip.name);
        }

        // Audio runs in real time, so a paused game (timeScale 0) does not stop it.
        void Update()
        {
            if (!_playing || loop) return;
            _playedFor += Time.unscaledDeltaTime;
            if (clip == null || _playedFor >= clip.length) _playing = false;
        }

        // Unity stops a source whose object or component is disabled.
        void OnDisable() => _playing = false;
    }
}
