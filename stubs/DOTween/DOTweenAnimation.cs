// Stand-in for DOTween Pro's DOTweenAnimation component (written for this project from its callers; not DOTween's code).
// It tweens its own object's local position, local scale or graphic alpha from the value it had when the
// tween was made to the configured end value, over the frames of the engine loop (linear ease).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum DOTweenAnimationType
    {
        None = 0,
        LocalMove = 1,
        Scale = 2,
        Fade = 3,
    }

    public enum LoopType
    {
        Restart = 0,
        Yoyo = 1,
    }

    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType = DOTweenAnimationType.None;
        public float duration = 1f;
        public float delay;
        public int loops = 1;                 // -1: endless
        public LoopType loopType = LoopType.Restart;
        public bool autoPlay = true;
        public bool isRelative;               // the end value is added to the start value
        public Vector3 endValueV3;            // LocalMove, Scale
        public float endValueFloat;           // Fade (alpha)
        public UnityEvent onComplete = new UnityEvent();

        private bool m_Made;
        private Vector3 m_StartV3;
        private float m_StartFloat;
        private float m_Elapsed;
        private bool m_Playing;
        private bool m_Complete;

        private void Awake()
        {
            MakeTween();
            m_Playing = autoPlay;
        }

        // Takes the current value as the start.
        private void MakeTween()
        {
            m_Made = true;
            switch (animationType)
            {
                case DOTweenAnimationType.LocalMove: m_StartV3 = transform.localPosition; break;
                case DOTweenAnimationType.Scale: m_StartV3 = transform.localScale; break;
                case DOTweenAnimationType.Fade:
                    // Only a Graphic is faded here; DOTween Pro's Fade also drives a CanvasGroup
                    // or SpriteRenderer, which this stub leaves untouched (start alpha 0, no
                    // change applied).
                    var g = GetComponent<Graphic>();
                    m_StartFloat = g != null ? g.color.a : 0f;
                    break;
            }
        }

        public void DORestart()
        {
            DORestart(false);
        }

        // fromHere: the tween is made again from the current value.
        public void DORestart(bool fromHere)
        {
            if (!m_Made || fromHere)
            {
                MakeTween();
            }
            m_Elapsed = 0f;
            m_Complete = false;
            Apply(0f);
            m_Playing = true;
        }

        public void DOPlay()
        {
            if (!m_Made)
            {
                MakeTween();
            }
            if (!m_Complete)
            {
                m_Playing = true;
            }
        }

        // Back to the start value, paused.
        public void DORewind()
        {
            if (!m_Made)
            {
                MakeTween();
            }
            m_Elapsed = 0f;
            m_Complete = false;
            m_Playing = false;
            Apply(0f);
        }

        public void DOPause()
        {
            m_Playing = false;
        }

        private void Update()
        {
            if (!m_Playing)
            {
                return;
            }
            m_Elapsed += Time.deltaTime;
            float t = m_Elapsed - delay;
            if (t < 0f)
            {
                return;
            }
            int loop = duration > 0f ? (int)(t / duration) : int.MaxValue;
            if (loops >= 0 && loop >= loops)
            {
                bool backAtStart = loopType == LoopType.Yoyo && loops % 2 == 0 && loops > 0;
                Apply(backAtStart ? 0f : 1f);
                m_Playing = false;
                m_Complete = true;
                onComplete.Invoke();
                return;
            }
            float progress = (t - loop * duration) / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                progress = 1f - progress;
            }
            Apply(progress);
        }

        private void Apply(float progress)
        {
            switch (animationType)
            {
                case DOTweenAnimationType.LocalMove:
                    transform.localPosition = Lerp(m_StartV3, End(m_StartV3), progress);
                    break;
                case DOTweenAnimationType.Scale:
                    transform.localScale = Lerp(m_StartV3, End(m_StartV3), progress);
                    break;
                case DOTweenAnimationType.Fade:
                    var g = GetComponent<Graphic>();
                    if (g != null)
                    {
                        var c = g.color;
                        float end = isRelative ? m_StartFloat + endValueFloat : endValueFloat;
                        c.a = m_StartFloat + (end - m_StartFloat) * progress;
                        g.color = c;
                    }
                    break;
            }
        }

        private Vector3 End(Vector3 start)
        {
            return isRelative ? start + endValueV3 : endValueV3;
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * t;
        }
    }
}
