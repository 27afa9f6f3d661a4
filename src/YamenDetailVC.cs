/*
 * Empty MonoBehaviour; its Start and Update do nothing.
 */
using UnityEngine;

public class YamenDetailVC : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
