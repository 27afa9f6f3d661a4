/*
 * Plays UI sound effects and background music through assigned AudioSources, reached through a
 * lazily found singleton. Inst returns the cached instance, else searches the scene, else creates
 * a GameObject with a fresh component. Such a created component has no sources or clips assigned,
 * so its play methods do nothing. CheckAllButton adds a DefaultButtonAudio to each found Button
 * that lacks one. Effects play as one-shots, while TryPlayBGM changes the looping clip only when
 * it differs from the one last started.
 */
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class UISoundHelper : MonoBehaviour {

    public AudioSource seAudioSource;
    public AudioSource bgmAudioSource;
    public AudioSource defaultSEAudioSource;

    public AudioClip defaultButtonClickAudio;
    public AudioClip addResourceAC;

    static UISoundHelper _sInst = null; //save the singleton
    AudioClip currentBGM;

    public static UISoundHelper Inst
    {
        get
        {
            if (_sInst == null)
            {
                /*
                 * Look to see if the singleton does not exist, if it doesn't, 
                 *      then we are going to have to try to find it, and if 
                 *      still can't find it, we will have to generate it.
                 */
                _sInst = FindObjectOfType(typeof(UISoundHelper)) as UISoundHelper;
            }
            if (_sInst == null)
            {
                //can't find it, just have to make it ourself.
                var singleton = new GameObject("UISoundHelper");
                _sInst = singleton.AddComponent<UISoundHelper>();
                Debug.Log("Could not locate an UISoundHelper object. It was Generated Automaticly.");
            }
            return _sInst;
        }
    }

    void Awake()
    {
       
    }

    public void CheckAllButton()
    {
        // FindObjectsOfType returns only active objects, so buttons that are inactive at call time
        // are not covered.
        Button[] buttons = FindObjectsOfType(typeof(Button)) as Button[];
        for (var i = 0; i < buttons.Length; i++)
        {
            CheckButton(buttons[i]);
        }
    }

    void CheckButton(Button button)
    {
        if (button == null)
        {
            return;
        }
        if (button.GetComponent<DefaultButtonAudio>() == null)
        {
            //为窗口button添加声音触发器
            button.gameObject.AddComponent<DefaultButtonAudio>();
        }
    }

    public void PlayAddResAC() {
        if (addResourceAC != null)
        {
            PlaySE(addResourceAC);
        }
    }

    public void PlayDefaultButtonSound()
    {
        if (defaultButtonClickAudio != null)
        {
            PlaySE(defaultButtonClickAudio);
        }
    }

    public void PlaySE(AudioClip ac)
    {
        if (ac == null)
        {
            return;
        }
        Debug.LogFormat("PlaySE {0}", ac.ToString());
        // With no seAudioSource assigned, the call stops after the log line.
        if (seAudioSource != null && ac != null)
        {
            seAudioSource.loop = false;
            seAudioSource.PlayOneShot(ac);
        }
    }

    public void TryPlayBGM(AudioClip ac)
    {
        if (bgmAudioSource == null || ac == null)
        {
            return;
        }
        // Passing the clip that is already playing leaves playback running instead of restarting
        // it.
        if (currentBGM != ac)
        {
            bgmAudioSource.clip = ac;
            bgmAudioSource.loop = true;
            bgmAudioSource.Play();
            currentBGM = ac;
        }
    }
}
