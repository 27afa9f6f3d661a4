using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Has no behaviour of its own.
/// </summary>
[XLua.Hotfix]
public class Party_MessageVC : MonoBehaviour {
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
