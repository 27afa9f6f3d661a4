/*
 * Links an array of toggles to the views at the same index. When a toggle turns on, each view
 * whose active state differs from its toggle is switched. currentTab becomes the index of the
 * newly shown view, and OnValueChanged is raised. The prev and next methods step currentTab and
 * turn the neighbouring toggle on, which runs the same path.
 */
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class UITab : MonoBehaviour {
    public Toggle[] toggles;
    public GameObject[] views;

    public int currentTab { get; private set; }

    public delegate void OnValueChangedDel(int id);
    public OnValueChangedDel OnValueChanged;

    void Awake()
    {
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].onValueChanged.AddListener(OnToggleValueChanged);
        }
        UpdateViews();
    }

    void OnEnable()
    {
        // Listeners are told the current tab again each time the object is enabled.
        if (OnValueChanged != null)
            OnValueChanged(currentTab);
    }

    void OnToggleValueChanged(bool on)
    {
        if (on)
        {
            UpdateViews();
            if (OnValueChanged != null)
                OnValueChanged(currentTab);
        }
    }

    void UpdateViews()
    {
        for (int i = 0; i < toggles.Length; i++)
        {
            // Only views out of step with their toggle change, so currentTab is set only when a
            // view is newly shown; a toggle without a matching view is skipped.
            if (toggles[i] != null && i < views.Length && views[i] != null && views[i].activeSelf != toggles[i].isOn)
            {
                views[i].SetActive(toggles[i].isOn);
                if (toggles[i].isOn)
                {
                    currentTab = i;
                }
            }
        }
    }

    //是否在第一页
    public bool IsInFirst()
    {
        return currentTab == 0;
    }

    //是否在最后一页
    public bool IsInLast()
    {
        return currentTab == toggles.Length - 1;
    }

    public void activatePrevTab()
    {
        if (!IsInFirst())
        {
            // currentTab moves first. Turning an off toggle on then runs OnToggleValueChanged,
            // which sets currentTab again from the views.
            currentTab--;
            toggles[currentTab].isOn = true;
        }
    }

    public void activateNexttab()
    {
        if (!IsInLast())
        {
            currentTab++;
            toggles[currentTab].isOn = true;
        }
    }
}
