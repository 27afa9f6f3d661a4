/*
 * Plays the assigned clip when the sibling Button is clicked. The listener is added in Awake and
 * removed in OnDestroy, so it does not outlive the component.
 */
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix]
public class ButtonAudio : MonoBehaviour
{
    public AudioClip audioClip;

    Button button;

    void Awake()
    {
        button = GetComponent<Button>();
        // Without a Button on the same object, nothing is registered and the component does
        // nothing.
        if (button != null)
        {
            button.onClick.AddListener(OnClick);
        }
    }

    void OnClick()
    {
        UISoundHelper.Inst.PlaySE(audioClip);
    }

    // Use this for initialization
    void Start ()
    {
		
	}

    void OnDestroy()
    {
        if (button != null)
        {
            button.onClick.RemoveListener(OnClick);
        }
    }
}
