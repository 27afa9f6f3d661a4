/*
 * Deactivates the target object when the sibling Button is clicked; the listener is added in Awake
 * and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix]
public class CloseButton : MonoBehaviour
{
    public GameObject targetGO;
    Button button;
    public float delayEnable;
    public bool justHide;
    private float enableTime;
	void Awake()
    {
        button = GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(OnClick);
        }
    }

    void OnClick()
    {
          // Only targetGO is hidden; the object holding this button disappears too only if it is
          // the target or lies beneath it.
          targetGO.SetActive(false);
    }

    // Use this for initialization
    void Start ()
    {
		
	}

    void OnEnable()
    {
        enableTime = Time.time;
    }

    void OnDestroy()
    {
        if (button != null)
        {
            button.onClick.RemoveListener(OnClick);
        }
    }
}
