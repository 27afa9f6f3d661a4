using UnityEngine;
using UnityEngine.UI;

public class SettingText : MonoBehaviour {
    public Text text;
    // Use this for initialization
    void Start()
    {
        // Replaces any Text set in the inspector with the one on this object.
        text = GetComponent<Text>();
        text.text = "游戏QQ群：123456789\n百度贴吧：平凡人修仙吧";
    }

    // Update is called once per frame
    void Update () {
		
	}


}
