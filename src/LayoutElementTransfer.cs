/*
 * Every frame, in edit mode too, copies the min, preferred and flexible sizes of a child
 * LayoutGroup or Text onto this object's LayoutElement, so parent layouts size it like that
 * content.
 */
using UnityEngine;
using UnityEngine.UI;
using XLua;


[ExecuteInEditMode]
[Hotfix(HotfixFlag.Stateless)]
public class LayoutElementTransfer : MonoBehaviour {

    private LayoutElement layoutElement;
    public LayoutGroup subLayoutGroup;
    public Text subText;
    private ILayoutElement subLayoutElement;

    private void OnEnable()
    {
        // Cached on enable; without a LayoutElement on this object, Update copies nothing.
        layoutElement = GetComponent<LayoutElement>();
    }

    void Update()
    {
        // The layout group takes priority when both sources are assigned.
        if (subLayoutGroup != null)
        {
            subLayoutElement = subLayoutGroup;
        }
        else if (subText != null)
        {
            subLayoutElement = subText;
        }
        if (layoutElement != null && subLayoutElement != null)
        {
            layoutElement.minWidth = subLayoutElement.minWidth;
            layoutElement.minHeight = subLayoutElement.minHeight;
            layoutElement.preferredWidth = subLayoutElement.preferredWidth;
            layoutElement.preferredHeight = subLayoutElement.preferredHeight;
            layoutElement.flexibleWidth = subLayoutElement.flexibleWidth;
            layoutElement.flexibleHeight = subLayoutElement.flexibleHeight;
        }
    }

}
