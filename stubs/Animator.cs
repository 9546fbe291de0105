// Stand-in for the Unity engine: an animator that steps through the states of its controller on triggers.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The controller asset: a name, a default state, and transitions on a trigger from a state, or from any state (null), to a state.
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        internal readonly string defaultState;
        internal readonly List<(string from, int trigger, string to)> transitions = new List<(string, int, string)>();

        public RuntimeAnimatorController(string name, string defaultState)
        {
            this.name = name;
            this.defaultState = defaultState;
        }

        public void AddTransition(string from, string trigger, string to)
        {
            transitions.Add((from, Animator.StringToHash(trigger), to));
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state)
        {
            this.state = state;
        }

        public bool IsName(string name) => name == state;
    }

    public class Animator : Component
    {
        RuntimeAnimatorController controller;
        HashSet<int> triggers = new HashSet<int>();

        public float speed { get; set; } = 1;

        /// <summary>
        /// The current state's name, for the host.
        /// </summary>
        public string stateName { get; private set; }

        /// <summary>
        /// Setting it enters the controller's default state and clears the triggers.
        /// </summary>
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => controller;
            set
            {
                controller = value;
                stateName = value?.defaultState;
                triggers = new HashSet<int>();
            }
        }

        public static int StringToHash(string name) => name.Aggregate(17, (hash, c) => unchecked(hash * 31 + c));

        public void SetTrigger(int id)
        {
            triggers.Add(id);
        }

        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
        }

        public void ResetTrigger(string name)
        {
            triggers.Remove(StringToHash(name));
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(stateName);

        /// <summary>
        /// Takes the first transition out of the current state, or out of any state, whose trigger is set, and clears that trigger.
        /// </summary>
        internal void Step()
        {
            if (controller == null)
            {
                return;
            }
            foreach (var transition in controller.transitions)
            {
                if ((transition.from == stateName || transition.from == null) && triggers.Remove(transition.trigger))
                {
                    stateName = transition.to;
                    return;
                }
            }
        }

        /// <summary>
        /// A clone starts afresh in its controller's default state.
        /// </summary>
        internal override Component Clone()
        {
            Animator copy = (Animator)base.Clone();
            copy.runtimeAnimatorController = controller;
            copy.speed = 1;
            return copy;
        }
    }
}
