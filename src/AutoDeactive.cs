/*
 * Hides its own object a set delay after each enable, then fires the optional onDeactive callback;
 * the timer restarts on every re-enable.
 */
using UnityEngine;
using XLua;

[Hotfix]
public class AutoDeactive : MonoBehaviour
{
    public delegate void Del();

    public Del onDeactive;

    public float delay = 0.5f;
    float startTime;
    void OnEnable()
    {
        startTime = Time.time;
    }

    void Update()
    {
        if (Time.time - startTime >= delay)
        {
            // Deactivating first stops further Update calls, so the callback fires once per
            // enable.
            gameObject.SetActive(false);
            if (onDeactive != null)
                onDeactive();
        }
    }
}
