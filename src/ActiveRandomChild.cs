/*
 * On each enable, picks one child index at random and activates only that child, deactivating all
 * the others.
 */
using UnityEngine;
using XLua;

//在被激活时 随机激活一个子物体
[Hotfix]
public class ActiveRandomChild : MonoBehaviour
{
    void OnEnable()
    {
        // The integer Range excludes its upper bound, so with 3 children ri is 0, 1 or 2.
        int ri = Random.Range(0, transform.childCount);
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform tr = transform.GetChild(i);
            tr.gameObject.SetActive(i == ri);
        }
    }
}
