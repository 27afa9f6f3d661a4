/*
 * Treats a list of UI toggles as tabs with one current index and reports index changes through
 * OnValueChanged. Toggles join through RegisterToggle, which hooks the shared change handler. When
 * a toggle turns on, that handler makes the first toggle found on the current tab. On enable, all
 * toggles are cleared, the stored tab is turned back on, and the callback fires once with it, so
 * listeners see the restored tab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using XLua;

[Hotfix (HotfixFlag.Stateless)]
public class ToggleGroupEx : MonoBehaviour
{
    public delegate void OnValueChangedDel(int id);
    public OnValueChangedDel OnValueChanged;

    public List<Toggle> toggles = new List<Toggle>();
    /// <summary>
    /// Index into toggles; it is not range-checked when set.
    /// </summary>
    public int currentTab { get; set; }

    void Awake()
    {
        
    }

    void SetAllTogglesOff ()
    {
        for (int i=0; i < toggles.Count; i++) {
            toggles[i].isOn = false;
        }
    }

    void OnEnable()
    {
        SetAllTogglesOff();
        activateToggle(currentTab);
        if (null != OnValueChanged)
        {
            OnValueChanged(currentTab);
        }
    }

    void OnToggleValueChanged(bool on)
    {
        if (on)
        {
            // The scan starts at index 0, so if several toggles are on, the lowest index becomes
            // current.
            for (int i = 0; i < toggles.Count; i++)
            {
                if (toggles[i].isOn)
                {
                    currentTab = i;
                    break;
                }
            }
            if (null != OnValueChanged) {
                OnValueChanged(currentTab);
            }
        }
        
    }

    public bool IsInFirst() { return currentTab == 0; }

    /// <summary>
    /// With an empty list this compares against -1.
    /// </summary>
    public bool IsInLast() {  return currentTab == toggles.Count - 1; }

    public void DisableAllToggles() {
        for (int i = 0; i < toggles.Count; ++i) {
            if(toggles[i].isOn)
            {
                toggles[i].isOn = false;
            }
        }
    }

    public void activateFirstToggle() {
        activateToggle(0);
    }

    public void activateLastToggle() {
       toggles[toggles.Count - 1].isOn = true;
    }

    public void activateToggle(int _id) {
        currentTab = _id;
        for (int i = 0; i < toggles.Count; ++i ) {
            // Changing isOn raises each toggle's change event, so registered toggles report the
            // new tab through the handler.
            toggles[i].isOn = i == currentTab;
        }
    }
    
    public void activatePrevToggle ()
    {
        if (! IsInFirst())
        {
            currentTab--;
            // The toggle being left is not turned off here; only the new one is set on.
            toggles[currentTab].isOn = true;
        }
    }

    public void activateNextToggle ()
    {
        if (! IsInLast())
        {
            currentTab++;
            toggles[currentTab].isOn = true;
        }
    }

    public void UnregisterAllToggles()
    {
        // Runs backwards because UnregisterToggle removes each toggle from this same list.
        for (int i = toggles.Count - 1; i >= 0; --i) {
            UnregisterToggle(toggles[i]);
        }
    }

    public void RegisterToggle(Toggle _toggle)
    {
        // Duplicates are ignored, so the handler is attached once per toggle. Toggles placed in
        // the public list directly get no handler.
        if (!toggles.Contains(_toggle))
        {
            toggles.Add(_toggle);
            _toggle.onValueChanged.AddListener(OnToggleValueChanged);
        }
    }

    public void UnregisterToggle(Toggle _toggle) {
        toggles.Remove(_toggle);
        _toggle.onValueChanged.RemoveListener(OnToggleValueChanged);
    }
}
