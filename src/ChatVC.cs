using UnityEngine;

/// <summary>
/// Carries no state, and Start and Update do nothing.
/// </summary>
public class ChatVC : MonoBehaviour
{
	// Use this for initialization
	void Start()
    {
        
		
	}
	
	// Update is called once per frame
	void Update()
    {
		
	}
}
