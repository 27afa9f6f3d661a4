/*
 * Plays the shared default button sound on a click of a sibling Button or on any value change of a
 * sibling Toggle; either, both or neither may be present.
 */
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix]
public class DefaultButtonAudio : MonoBehaviour
{    
    Button button;
    Toggle toggle;

    void Awake()
    {
        button = GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(OnClick);
        }

        toggle = GetComponent<Toggle>();
        if (toggle != null)
        {
            toggle.onValueChanged.AddListener(OnClick_Toggle);
        }
    }

    void OnClick()
    {
        UISoundHelper.Inst.PlayDefaultButtonSound();
    }

    /// <summary>
    /// The Toggle passes its new value, which is ignored, so switching off plays the same sound as
    /// switching on.
    /// </summary>
    void OnClick_Toggle(bool value)
    {
        UISoundHelper.Inst.PlayDefaultButtonSound();
    }

    // Use this for initialization
    void Start ()
    {
		
	}

    void OnDestroy()
    {
    }
}
