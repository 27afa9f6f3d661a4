using UnityEngine;
using XLua;

/// <summary>
/// Has no behaviour; only the component is present.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class YamenMsgVC : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{		
	}
}
