// Stand-in for Unity's Animator (UnityEngine.Animator, StateMachineBehaviour, AnimatorStateInfo): not the real engine.
// Nothing is animated: an Animator runs the states of an AnimatorController (AnimatorController.cs) that the scene code
// builds, calls their StateMachineBehaviours, sends their animation events with SendMessage and follows transitions
// on parameters or at a state's end. The engine calls Animator.StepAll once a frame.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public class RuntimeAnimatorController : Object
    {
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        private readonly string _name;
        private readonly float _time;
        private readonly float _length;

        internal AnimatorStateInfo(AnimatorState state, float time)
        {
            _name = state == null ? null : state.name;
            _length = state == null ? 0f : state.length;
            _time = time;
        }

        /// <summary>True for the state's name or its path "Base Layer.name".</summary>
        public bool IsName(string name) { return _name != null && (name == _name || name == "Base Layer." + _name); }
        public int shortNameHash { get { return Animator.StringToHash(_name ?? ""); } }
        public int fullPathHash { get { return Animator.StringToHash("Base Layer." + _name); } }
        /// <summary>Cycles played: 0 on entry, 1 after one length (goes on past 1).</summary>
        public float normalizedTime { get { return _length > 0f ? _time / _length : 0f; } }
        public float length { get { return _length; } }
    }

    public class Animator : Behaviour
    {
        /// <summary>What one Animator is doing; kept outside its fields so a cloned Animator starts afresh, as in Unity.</summary>
        private sealed class Run
        {
            public readonly HashSet<int> triggers = new HashSet<int>();
            public readonly Dictionary<int, float> values = new Dictionary<int, float>();
            public readonly Dictionary<AnimatorState, List<StateMachineBehaviour>> behaviours = new Dictionary<AnimatorState, List<StateMachineBehaviour>>();
            public AnimatorState state;
            public float time;
            public bool entered;
            public AnimatorState pending;
            public float pendingTime;
        }

        private static ConditionalWeakTable<Animator, Run> _runs = new ConditionalWeakTable<Animator, Run>();

        private RuntimeAnimatorController _controller;

        public float speed = 1f;
        public AnimatorUpdateMode updateMode;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return _controller; }
            set
            {
                _controller = value;
                _runs.Remove(this);
            }
        }

        /// <summary>CRC-32 of the name, as Unity hashes parameter and state names.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return (int)~crc;
        }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { GetRun().triggers.Add(id); }
        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { GetRun().triggers.Remove(id); }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { GetRun().values[id] = value ? 1f : 0f; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { return GetValue(id) != 0f; }

        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public void SetInteger(int id, int value) { GetRun().values[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { return (int)GetValue(id); }

        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { GetRun().values[id] = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { return GetValue(id); }

        /// <summary>Goes to the state on the next step, at the given fraction of its length (0 when not given).</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            AnimatorController controller = _controller as AnimatorController;
            AnimatorState state = controller == null ? null : controller.FindState(stateNameHash);
            if (state == null)
            {
                Debug.LogWarning("Animator.Play: no state " + stateNameHash + " on " + name);
                return;
            }
            Run run = GetRun();
            run.pending = state;
            run.pendingTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * state.length;
        }

        /// <summary>The current state; before the first step, the default state at its start.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Run run = GetRun();
            if (run.state != null)
            {
                return new AnimatorStateInfo(run.state, run.time);
            }
            AnimatorController controller = _controller as AnimatorController;
            return new AnimatorStateInfo(controller == null ? null : controller.DefaultState, 0f);
        }

        /// <summary>Steps every enabled Animator on an active GameObject; UnscaledTime ones by the unscaled delta.</summary>
        internal static void StepAll(float dt)
        {
            foreach (Animator animator in FindObjectsOfType<Animator>())
            {
                if (animator.isActiveAndEnabled)
                {
                    animator.Step(animator.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : dt);
                }
            }
        }

        internal static void ResetStatics()
        {
            _runs = new ConditionalWeakTable<Animator, Run>();
        }

        /// <summary>As in Unity, enabling starts over: parameters at their defaults, the default state entered on the next step.</summary>
        private void OnEnable()
        {
            _runs.Remove(this);
        }

        private Run GetRun()
        {
            return _runs.GetValue(this, a => new Run());
        }

        private float GetValue(int id)
        {
            float value;
            return GetRun().values.TryGetValue(id, out value) ? value : 0f;
        }

        private void Step(float dt)
        {
            AnimatorController controller = _controller as AnimatorController;
            if (controller == null || controller.DefaultState == null)
            {
                return;
            }
            Run run = GetRun();
            if (run.pending != null)
            {
                AnimatorState target = run.pending;
                run.pending = null;
                if (!ChangeState(run, target, run.pendingTime)) return;
            }
            else if (run.state == null)
            {
                if (!ChangeState(run, controller.DefaultState, 0f)) return;
            }

            AnimatorTransition transition = controller.FindTransition(run.state, false, c => Holds(run, c));
            if (transition != null && !Follow(run, transition))
            {
                return;
            }

            float from = run.time;
            run.time += dt * speed;
            if (!SendEvents(run, from, run.time)) return;
            foreach (StateMachineBehaviour b in Behaviours(run, run.state))
            {
                AnimatorStateInfo info = new AnimatorStateInfo(run.state, run.time);
                if (!Call(run, () => b.OnStateUpdate(this, info, 0))) return;
            }

            if (run.time >= run.state.length)
            {
                transition = controller.FindTransition(run.state, true, c => Holds(run, c));
                if (transition != null)
                {
                    Follow(run, transition);
                }
            }
        }

        private bool Follow(Run run, AnimatorTransition transition)
        {
            foreach (AnimatorCondition c in transition.conditions)
            {
                if (c.mode == AnimatorConditionMode.If) run.triggers.Remove(c.parameter);
            }
            return ChangeState(run, transition.to, 0f);
        }

        /// <summary>Leaves the current state and enters the next; false once a behaviour has stopped this Animator.</summary>
        private bool ChangeState(Run run, AnimatorState next, float time)
        {
            if (run.state != null)
            {
                AnimatorStateInfo exitInfo = new AnimatorStateInfo(run.state, run.time);
                foreach (StateMachineBehaviour b in Behaviours(run, run.state))
                {
                    if (!Call(run, () => b.OnStateExit(this, exitInfo, 0))) return false;
                }
            }
            run.state = next;
            run.time = time;
            run.entered = true;
            AnimatorStateInfo info = new AnimatorStateInfo(next, time);
            foreach (StateMachineBehaviour b in Behaviours(run, next))
            {
                if (!Call(run, () => b.OnStateEnter(this, info, 0))) return false;
            }
            return true;
        }

        /// <summary>Sends the events whose time falls in (from, to], and those at the entry time on a state's first step.</summary>
        private bool SendEvents(Run run, float from, float to)
        {
            AnimatorState state = run.state;
            bool entered = run.entered;
            run.entered = false;
            foreach (AnimatorEvent e in state.events)
            {
                float t = e.time;
                if (state.loop && state.length > 0f && from > t)
                {
                    t += Mathf.Floor((from - t) / state.length) * state.length;
                }
                for (; t <= to; t += state.length)
                {
                    if (t > from || (entered && t == from))
                    {
                        AnimatorEvent ev = e;
                        if (!Call(run, () => SendEvent(ev))) return false;
                    }
                    if (!state.loop || state.length <= 0f) break;
                }
            }
            return true;
        }

        private void SendEvent(AnimatorEvent e)
        {
            if (e.argument == null)
            {
                gameObject.SendMessage(e.method);
            }
            else
            {
                gameObject.SendMessage(e.method, e.argument);
            }
        }

        /// <summary>Runs a callback as Unity does (an exception is logged, not thrown); false once this Animator was stopped or restarted.</summary>
        private bool Call(Run run, Action callback)
        {
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            Run now;
            return isActiveAndEnabled && _runs.TryGetValue(this, out now) && now == run;
        }

        /// <summary>Each Animator gets its own copies of a state's behaviours, as in Unity.</summary>
        private List<StateMachineBehaviour> Behaviours(Run run, AnimatorState state)
        {
            List<StateMachineBehaviour> list;
            if (!run.behaviours.TryGetValue(state, out list))
            {
                list = new List<StateMachineBehaviour>();
                foreach (StateMachineBehaviour b in state.behaviours)
                {
                    list.Add(Instantiate(b));
                }
                run.behaviours[state] = list;
            }
            return list;
        }

        private static bool Holds(Run run, AnimatorCondition c)
        {
            float value;
            run.values.TryGetValue(c.parameter, out value);
            switch (c.mode)
            {
                case AnimatorConditionMode.If: return run.triggers.Contains(c.parameter) || value != 0f;
                case AnimatorConditionMode.IfNot: return !run.triggers.Contains(c.parameter) && value == 0f;
                case AnimatorConditionMode.Greater: return value > c.threshold;
                case AnimatorConditionMode.Less: return value < c.threshold;
                case AnimatorConditionMode.Equals: return value == c.threshold;
                default: return value != c.threshold;
            }
        }
    }
}
