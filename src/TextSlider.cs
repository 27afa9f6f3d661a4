using UnityEngine;
using UnityEngine.UI;
using XLua;

/// <summary>
/// A bar with a text over it, for values such as hit points: the slider shows Value out of
/// maxValue, the text shows it in the chosen style.
/// </summary>
[Hotfix]
public class TextSlider : MonoBehaviour
{
    public enum Style
    {
        /// <summary>"value/max", e.g. "350/1000".</summary>
        IntFraction,
        /// <summary>"value%" of max, e.g. "35%".</summary>
        Percent,
    }

    public Slider slider;
    public Text text;
    public Style style = Style.IntFraction;

    private long m_MaxValue;
    private long m_Value;

    public long maxValue
    {
        get { return m_MaxValue; }
        set
        {
            m_MaxValue = value;
            Refresh();
        }
    }

    public long Value
    {
        get { return m_Value; }
        set
        {
            m_Value = value;
            Refresh();
        }
    }

    void Refresh()
    {
        float fraction = m_MaxValue > 0 ? (float)m_Value / m_MaxValue : 0f;
        if (slider != null)
        {
            slider.value = fraction;
        }
        if (text != null)
        {
            text.text = style == Style.Percent
                ? string.Format("{0}%", Mathf.CeilToInt(fraction * 100f))
                : string.Format("{0}/{1}", m_Value, m_MaxValue);
        }
    }
}
