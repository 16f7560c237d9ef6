// Stand-in for the Unity engine: the Animator that runs the story's states, with a plain
// controller that the host fills.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>
    /// One state of the controller. It is left when its trigger is set (and consumed), when its bool
    /// parameter has the given value, or, with neither, at the next frame.
    /// </summary>
    public class AnimatorState
    {
        public StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];
        public string trigger;
        public string boolName;
        public bool boolValue;
    }

    public class Animator : Component
    {
        /// <summary>
        /// The controller: states in order, the first entered at the first evaluation.
        /// </summary>
        public List<AnimatorState> states = new List<AnimatorState>();

        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly HashSet<string> triggers = new HashSet<string>();
        int current = -1;

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);

        internal void Evaluate()
        {
            if (current + 1 >= states.Count)
                return;
            if (current >= 0)
            {
                var state = states[current];
                if (state.trigger != null ? !triggers.Remove(state.trigger) : state.boolName != null && GetBool(state.boolName) != state.boolValue)
                    return;
                foreach (var behaviour in state.behaviours)
                    behaviour.OnStateExit(this, default, 0);
            }
            current++;
            foreach (var behaviour in states[current].behaviours)
                behaviour.OnStateEnter(this, default, 0);
        }
    }
}
