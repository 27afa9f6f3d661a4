/*
 * On every enable, plays the assigned clip through the UI sound helper, if one is set.
 */
using UnityEngine;
using XLua;


//被激活时播放声音
[Hotfix]
public class ActiveAudio : MonoBehaviour
{
    public AudioClip audioClip;

    void OnEnable()
    {
        if (audioClip != null)
        {
            UISoundHelper.Inst.PlaySE(audioClip);
        }
    }
}
