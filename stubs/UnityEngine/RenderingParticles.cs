// Stand-in for Unity's ParticleSystem: not the real engine. No particles exist; it keeps its play state and time
// (game time): playing, paused or stopped, alive until its duration has passed unless it loops. It plays on
// activation when playOnAwake is set, as in Unity. It derives from Behaviour here (Component in Unity) so that it
// hears OnEnable/OnDisable.
using System.Linq;

namespace UnityEngine
{
    public class ParticleSystem : Behaviour
    {
        /// <summary>The main module's values (a view on its system, as in Unity).</summary>
        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public float duration { get { return _system._duration; } set { _system._duration = value; } }
            public bool loop { get { return _system._loop; } set { _system._loop = value; } }
            public bool playOnAwake { get { return _system._playOnAwake; } set { _system._playOnAwake = value; } }
        }

        private float _duration = 5f;
        private bool _loop = true;
        private bool _playOnAwake = true;

        private bool _playing;
        private bool _paused;
        private float _elapsed;
        private float _resumedAt;

        public MainModule main { get { return new MainModule(this); } }

        public bool isPlaying { get { return _playing && !_paused && Alive(); } }
        public bool isPaused { get { return _playing && _paused; } }
        public bool isStopped { get { return !isPlaying && !isPaused; } }

        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren)
        {
            return Systems(withChildren).Any(s => s._playing && s.Alive());
        }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem s in Systems(withChildren))
            {
                if (s._playing && s._paused)
                {
                    s._paused = false;
                    s._resumedAt = Time.time;
                }
                else if (!s.isPlaying)
                {
                    s.Restart(false);
                }
            }
        }

        public void Pause() { Pause(true); }
        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem s in Systems(withChildren))
            {
                if (s._playing && !s._paused)
                {
                    s._elapsed = s.Elapsed();
                    s._paused = true;
                }
            }
        }

        public void Stop() { Stop(true); }
        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem s in Systems(withChildren))
            {
                s._playing = false;
                s._paused = false;
            }
        }

        /// <summary>Moves the system on by t seconds (from its start when restart) and leaves it paused, as in Unity.</summary>
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            foreach (ParticleSystem s in Systems(withChildren))
            {
                if (restart || !s._playing) s.Restart(true);
                s._elapsed = s.Elapsed() + t;
                s._paused = true;
            }
        }

        private void OnEnable()
        {
            if (_playOnAwake) Restart(false);
        }

        private void OnDisable()
        {
            _playing = false;
            _paused = false;
        }

        private void Restart(bool paused)
        {
            _playing = true;
            _paused = paused;
            _elapsed = 0f;
            _resumedAt = Time.time;
        }

        private float Elapsed()
        {
            return _paused || !_playing ? _elapsed : _elapsed + Time.time - _resumedAt;
        }

        private bool Alive()
        {
            return _loop || Elapsed() < _duration;
        }

        /// <summary>This system (also while its hierarchy is being deactivated) and, with children, the active ones under it.</summary>
        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? new[] { this }.Concat(GetComponentsInChildren<ParticleSystem>().Where(s => s != this)).ToArray() : new[] { this };
        }
    }
}
