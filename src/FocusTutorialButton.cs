/*
 * Highlights a button during a tutorial step by moving it and its image to the Tutorial layer
 * while enabled, then restoring the saved layer when disabled. A click removes this component,
 * hides the focus overlay and mask, and advances the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class FocusTutorialButton : MonoBehaviour
{
    private Button button;
    private int oldLayer;
    
    void Awake()
    {
        button = GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(OnClick);
        }
    }

    void OnEnable()
    {
        oldLayer = this.gameObject.layer;
        this.gameObject.layer = LayerMask.NameToLayer("Tutorial");
        if (button.image != null)
        {
            button.image.gameObject.layer = LayerMask.NameToLayer("Tutorial");
        }
    }

    void OnDisable()
    {
        this.gameObject.layer = oldLayer;
        if (button.image != null)
        {
            // The image is given the object's saved layer, not its own earlier one.
            button.image.gameObject.layer = oldLayer;
        }
    }

    void OnClick()
    {
        // Destroy takes effect at the end of the frame, so the steps below still run; the removal
        // then triggers OnDisable and OnDestroy.
        Destroy(this);
        
        CommonObjects.Inst.tutorialFocus.Inst.SetActive(false);
        TutorialMgr.instance.HideCurrentMaskObject();
        TutorialMgr.instance.GoToNextStep();
    }

    // Use this for initialization
    void Start()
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
