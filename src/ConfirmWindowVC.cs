using M4u;
using UnityEngine;
using XLua;

/// <summary>
/// The yes/no question panel (prefab _Prefabs/_UIRoot/ConfirmWindow): shows a text, bound as
/// "Text", with a yes button and, for Style.YesAndNo, a no button (bound as "ShowNo"). A button
/// hides the panel, then answers the delegate (which may be null).
/// </summary>
[Hotfix]
public class ConfirmWindowVC : M4uContextMonoBehaviour
{
    public delegate void Delegate(bool yes);

    public enum Style
    {
        Yes,
        YesAndNo,
    }

    private Delegate del;

    private M4uProperty<string> text = new M4uProperty<string>();
    private M4uProperty<bool> showNo = new M4uProperty<bool>();

    public string Text
    {
        get { return text.Value; }
        set { text.Value = value; }
    }

    public bool ShowNo
    {
        get { return showNo.Value; }
        set { showNo.Value = value; }
    }

    public static void Show(string _text, Delegate _del, Style _style)
    {
        CommonObjects.Inst.confirm.Component.SetData(_text, _del, _style);
        CommonObjects.Inst.confirm.Inst.SetActive(true);
    }

    public void SetData(string _text, Delegate _del, Style _style)
    {
        Text = _text;
        del = _del;
        ShowNo = _style == Style.YesAndNo;
    }

    public void OnClick_Yes()
    {
        Answer(true);
    }

    public void OnClick_No()
    {
        Answer(false);
    }

    /// <summary>
    /// The delegate is cleared before it runs, so it may show the panel again with a new question.
    /// </summary>
    void Answer(bool yes)
    {
        Delegate answer = del;
        del = null;
        gameObject.SetActive(false);
        if (answer != null)
        {
            answer(yes);
        }
    }
}
