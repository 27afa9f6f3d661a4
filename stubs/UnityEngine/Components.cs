// Stand-in for Unity's Camera, AudioSource, Animator, Rigidbody2D and colliders (written for this project
// from Unity's public API; not Unity's code). Nothing is rendered, heard, animated or simulated.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        // Unity's defaults: an orthographic size of 5 on a 16:9 view.
        private float m_OrthographicSize = 5f;
        private float m_Aspect = 16f / 9f;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var obj in Lifecycle.LiveComponents(typeof(Camera)))
                {
                    var cam = (Camera)obj;
                    if (cam.enabled && cam.gameObject.tag == "MainCamera")
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        // (0,0) bottom-left to (1,1) top-right of the view; z is the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float height = 2f * m_OrthographicSize;
            return new Vector3(local.x / (height * m_Aspect) + 0.5f, local.y / height + 0.5f, local.z);
        }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_Loop;
        private bool m_Playing;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public void Play()
        {
            m_Playing = m_Clip != null && isActiveAndEnabled;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        // No audio device: the one-shot is not heard; a missing clip is reported as Unity does.
        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
            }
        }
    }

    public sealed class Animator : Behaviour
    {
        private readonly HashSet<string> m_Triggers = new HashSet<string>();

        // The trigger stays set until a state would consume it; no animation runs here.
        public void SetTrigger(string name)
        {
            m_Triggers.Add(name);
        }
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1,
    }

    public sealed class Rigidbody2D : Component
    {
        private const float Mass = 1f;
        private const float FixedDeltaTime = 0.02f;
        private Vector2 m_Velocity;

        public Vector2 velocity
        {
            get { return m_Velocity; }
        }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            float scale = mode == ForceMode2D.Impulse ? 1f / Mass : FixedDeltaTime / Mass;
            m_Velocity = new Vector2(m_Velocity.x + force.x * scale, m_Velocity.y + force.y * scale);
        }
    }

    public class Collider : Component
    {
    }

    public sealed class BoxCollider : Collider
    {
    }
}
