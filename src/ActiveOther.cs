/*
 * Whenever this object is enabled, it also activates the linked other object if that object is
 * inactive.
 */
using UnityEngine;
using XLua;

[Hotfix]
public class ActiveOther : MonoBehaviour
{
    public GameObject other;

    void OnEnable()
    {
        if (!other.activeSelf)
        {
            other.SetActive(true);
        }
    }
}
