// Stand-in for M4u's contexts (written for this project from their callers; not M4u's code).
using UnityEngine;

namespace M4u
{
    // Base of plain view-model classes; it receives no Unity messages.
    public class M4uContext
    {
    }

    // Base of the game's view controllers: a MonoBehaviour whose M4uProperty fields prefab bindings read.
    public class M4uContextMonoBehaviour : MonoBehaviour
    {
    }

    // Holds the context that the bindings below it read.
    public class M4uContextRoot : MonoBehaviour
    {
        public M4uContext Context { get; set; }
    }
}
