// Stand-in for an animator controller asset (in Unity made in the editor, UnityEditor.Animations): not the real one.
// Scene code builds it: states with a length, a loop flag, StateMachineBehaviours and animation events; transitions
// from a state (or from any state) when conditions on parameters hold, or at the end of the state ("exit time").
// The first state added is the default state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorConditionMode { If, IfNot, Greater, Less, Equals, NotEqual }

    public class AnimatorController : RuntimeAnimatorController
    {
        public readonly List<AnimatorState> states = new List<AnimatorState>();
        public readonly List<AnimatorTransition> transitions = new List<AnimatorTransition>();

        public AnimatorState DefaultState { get { return states.Count > 0 ? states[0] : null; } }

        public AnimatorState AddState(string name, float length, bool loop = false)
        {
            AnimatorState state = new AnimatorState { name = name, length = length, loop = loop };
            states.Add(state);
            return state;
        }

        /// <summary>A transition when the trigger is set (consumed when taken) or the bool is true; from null means from any state.</summary>
        public AnimatorTransition AddTransition(string from, string to, string parameter)
        {
            return AddTransition(from, to, false).AddCondition(AnimatorConditionMode.If, parameter);
        }

        public AnimatorTransition AddTransition(string from, string to, string parameter, bool value)
        {
            return AddTransition(from, to, false).AddCondition(value ? AnimatorConditionMode.If : AnimatorConditionMode.IfNot, parameter);
        }

        public AnimatorTransition AddTransition(string from, string to, string parameter, int value)
        {
            return AddTransition(from, to, false).AddCondition(AnimatorConditionMode.Equals, parameter, value);
        }

        /// <summary>A transition taken once the state has played its length (and its conditions, if any are added, hold).</summary>
        public AnimatorTransition AddExitTransition(string from, string to)
        {
            return AddTransition(from, to, true);
        }

        private AnimatorTransition AddTransition(string from, string to, bool exitTime)
        {
            AnimatorTransition transition = new AnimatorTransition { from = from == null ? null : GetState(from), to = GetState(to), hasExitTime = exitTime };
            transitions.Add(transition);
            return transition;
        }

        public AnimatorState GetState(string name)
        {
            AnimatorState state = states.Find(s => s.name == name);
            if (state == null) throw new ArgumentException("AnimatorController has no state " + name);
            return state;
        }

        internal AnimatorState FindState(int hash)
        {
            return states.Find(s => Animator.StringToHash(s.name) == hash || Animator.StringToHash("Base Layer." + s.name) == hash);
        }

        /// <summary>Any-state transitions first (back into the current state only where canTransitionToSelf), then the state's own, in the order added.</summary>
        internal AnimatorTransition FindTransition(AnimatorState current, bool exitTime, Func<AnimatorCondition, bool> holds)
        {
            foreach (bool anyState in new[] { true, false })
            {
                foreach (AnimatorTransition t in transitions)
                {
                    if (t.hasExitTime != exitTime || (t.from == null) != anyState) continue;
                    if (anyState ? t.to == current && !t.canTransitionToSelf : t.from != current) continue;
                    if (t.conditions.TrueForAll(c => holds(c))) return t;
                }
            }
            return null;
        }
    }

    public class AnimatorState
    {
        public string name;
        public float length;
        public bool loop;
        public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        public readonly List<AnimatorEvent> events = new List<AnimatorEvent>();

        public AnimatorState AddBehaviour(StateMachineBehaviour behaviour)
        {
            behaviours.Add(behaviour);
            return this;
        }

        /// <summary>An animation event: at the time (seconds into the state) the method is sent to the Animator's GameObject.</summary>
        public AnimatorState AddEvent(float time, string method, object argument = null)
        {
            AnimatorEvent e = new AnimatorEvent { time = time, method = method, argument = argument };
            int i = events.FindIndex(x => x.time > time);
            events.Insert(i < 0 ? events.Count : i, e);
            return this;
        }
    }

    public class AnimatorEvent
    {
        public float time;
        public string method;
        public object argument;
    }

    public class AnimatorCondition
    {
        public AnimatorConditionMode mode;
        public int parameter;
        public float threshold;
    }

    public class AnimatorTransition
    {
        public AnimatorState from;
        public AnimatorState to;
        public bool hasExitTime;
        /// <summary>As Unity's AnimatorStateTransition: an any-state transition may re-enter the state it is in unless the scene turns this off.</summary>
        public bool canTransitionToSelf = true;
        public readonly List<AnimatorCondition> conditions = new List<AnimatorCondition>();

        public AnimatorTransition AddCondition(AnimatorConditionMode mode, string parameter, float threshold = 0f)
        {
            conditions.Add(new AnimatorCondition { mode = mode, parameter = Animator.StringToHash(parameter), threshold = threshold });
            return this;
        }
    }
}
