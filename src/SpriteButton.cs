using UnityEngine;
using XLua;

[Hotfix (HotfixFlag.Stateless)]
public class SpriteButton:MonoBehaviour
{

    BoxCollider col;

    /// <summary>
    /// Caches the BoxCollider once; it is null if the object has none.
    /// </summary>
    void Awake()
    {
     col = GetComponent<BoxCollider>();   
    }

   // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
