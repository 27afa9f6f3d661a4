// Stand-in for Unity's UnityEngine.MonoBehaviour (written for this project from Unity's public API; not Unity's code).
// Messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy) are found by
// reflection, private ones too, and sent by Lifecycle and EngineLoop in Unity's order.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;          // Awake sent
        internal bool started;         // Start sent
        internal bool startQueued;     // waiting for Start in the next Step
        internal bool enabledActive;   // OnEnable sent and OnDisable not yet
        private Messages m_Messages;

        internal Messages messages
        {
            get { return m_Messages ?? (m_Messages = Messages.For(GetType())); }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new System.NullReferenceException("routine is null");
            }
            if (destroyed || m_GameObject == null || m_GameObject.isAsset || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this)
            {
                Coroutines.Stop(routine);
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutines.Stop(this, routine);
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }

        // Calls the named method (any visibility, no parameters) after delay seconds of game time.
        public void Invoke(string methodName, float time)
        {
            Coroutines.Invoke(this, methodName, time);
        }
    }
}
