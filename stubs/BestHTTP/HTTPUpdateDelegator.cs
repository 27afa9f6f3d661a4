// Stand-in for BestHTTP's HTTPUpdateDelegator: the hidden behaviour that calls HTTPManager.OnUpdate every frame.
using UnityEngine;

namespace BestHTTP
{
    public sealed class HTTPUpdateDelegator : MonoBehaviour
    {
        private void Update()
        {
            HTTPManager.OnUpdate();
        }
    }
}
