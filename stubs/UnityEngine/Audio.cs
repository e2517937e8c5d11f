// Stand-in for Unity's audio (AudioSource, AudioClip, UnityEngine.Audio.AudioMixerSnapshot): not the real engine.
// Nothing is heard: a clip is a blank length, and a source counts as playing for the clip's length in game time
// (Time.time, pitch applied) from when it was played, or until stopped when it loops.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private AudioClip()
        {
        }

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        /// <summary>A blank clip of the given number of samples per channel.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public bool loop;
        public int priority = 128;

        private float _pitch = 1f;
        private bool _playing;
        private float _startTime;
        private float _position;
        private float _oneShotEnd;

        public float pitch
        {
            get { return _pitch; }
            set
            {
                // What has played so far counts at the old pitch.
                if (_playing && Time.time > _startTime)
                {
                    _position = Position();
                    _startTime = Time.time;
                }
                _pitch = value;
            }
        }

        public bool isPlaying
        {
            get
            {
                if (_playing && clip != null && (loop || Position() < clip.length)) return true;
                return Time.time < _oneShotEnd;
            }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            if (clip == null) return;
            _playing = true;
            _position = 0f;
            _startTime = Time.time + delay;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || _pitch == 0f) return;
            _oneShotEnd = Mathf.Max(_oneShotEnd, Time.time + clip.length / Mathf.Abs(_pitch));
        }

        public void Stop()
        {
            _playing = false;
            _oneShotEnd = 0f;
        }

        /// <summary>As in Unity, a disabled source stops.</summary>
        private void OnDisable()
        {
            Stop();
        }

        /// <summary>Seconds of the clip played.</summary>
        private float Position()
        {
            return _position + Mathf.Max(0f, Time.time - _startTime) * Mathf.Abs(_pitch);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        /// <summary>The snapshot last transitioned to (a stand-in's record: Unity keeps it inside the mixer).</summary>
        public static AudioMixerSnapshot current { get; private set; }

        public void TransitionTo(float timeToReach)
        {
            current = this;
        }

        internal static void ResetStatics()
        {
            current = null;
        }
    }
}
