/*
 * Puts its object on the Tutorial layer in Awake without restoring it. On click it optionally
 * hides itself and advances the tutorial. The listener added in Awake is removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class TutorialButton : MonoBehaviour
{
    private Button button;
    private int oldLayer;
    public bool hideSelf = true;

    void Awake()
    {
        this.gameObject.layer = LayerMask.NameToLayer("Tutorial");
        button = GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(OnClick);
        }
    }

    void OnClick()
    {
        if (hideSelf)
        {
            this.gameObject.SetActive(false);
        }
        TutorialMgr.instance.GoToNextStep();
    }

    void OnDestroy()
    {
        if (button != null)
        {
            button.onClick.RemoveListener(OnClick);
        }
    }
}
