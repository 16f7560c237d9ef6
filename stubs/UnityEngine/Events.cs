// Stand-in for the Unity engine: events that the scene wires to scripts.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        /// <summary>
        /// Listeners run in the order they were added.
        /// </summary>
        public void Invoke()
        {
            foreach (var call in calls.ToArray())
                call();
        }
    }
}
