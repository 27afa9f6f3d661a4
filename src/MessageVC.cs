using System.Collections;
using M4u;
using UnityEngine;
using XLua;

/// <summary>
/// The short message panel (prefab _Prefabs/_UIRoot/Message): shows one text, bound as "Message",
/// and hides itself after showSeconds. A new message replaces the one shown and restarts the time.
/// CommonObjects.DeactiveAllObjects leaves it up across screen changes.
/// </summary>
[Hotfix]
public class MessageVC : M4uContextMonoBehaviour
{
    public float showSeconds = 2f;

    private M4uProperty<string> message = new M4uProperty<string>();

    public string Message
    {
        get { return message.Value; }
        set { message.Value = value; }
    }

    private Coroutine hiding;

    public static void Show(string _text)
    {
        CommonObjects.Inst.message.Inst.SetActive(true);
        CommonObjects.Inst.message.Component.SetData(_text);
    }

    public void SetData(string _text)
    {
        Message = _text;
        if (hiding != null)
        {
            StopCoroutine(hiding);
        }
        hiding = StartCoroutine(HideLater());
    }

    IEnumerator HideLater()
    {
        yield return new WaitForSeconds(showSeconds);
        hiding = null;
        gameObject.SetActive(false);
    }
}
