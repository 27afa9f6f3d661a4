// Stand-in for Unity's UnityEngine.Events (written for this project from Unity's public API; not Unity's code).
// Only listeners added at run time exist here (no inspector-bound listeners).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Calls.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            m_Calls.Remove(call);
        }

        public void RemoveAllListeners()
        {
            m_Calls.Clear();
        }

        // Listeners run in the order they were added; a listener added or removed meanwhile
        // takes effect from the next Invoke.
        public void Invoke()
        {
            foreach (var call in m_Calls.ToArray())
            {
                call();
            }
        }
    }

    public abstract class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            m_Calls.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            m_Calls.Remove(call);
        }

        public void RemoveAllListeners()
        {
            m_Calls.Clear();
        }

        public void Invoke(T0 arg0)
        {
            foreach (var call in m_Calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}
