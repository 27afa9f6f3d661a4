/*
 * Keeps a scroll drag from counting as a button press. While the pointer is down, Update compares
 * the content's vertical position with the previous frame and disables the Button when it moved
 * more than 0.1 units. On pointer up, a coroutine enables the Button again 0.1 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;
public class WifeGuoLu : MonoBehaviour,IPointerUpHandler,IPointerDownHandler
{

    private RectTransform content;

    private float oldPosition;
    private float newPosition;
    private bool IsGetDown;
    public void OnPointerUp(PointerEventData eventData)
    {
        IsGetDown = false;
        newPosition = content.position.y;
        oldPosition = content.position.y;  
        StartCoroutine(Wait());
        
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        IsGetDown = true;
        newPosition = content.position.y;
        oldPosition = content.position.y;
        Debug.LogError(newPosition+"  "+oldPosition);
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.1f);
        // The delay keeps the Button off during the release that ends a drag, so that release
        // fires no click.
        transform.GetComponent<Button>().enabled = true;
    }
    void Start()
    {
       
        content = transform.GetComponent<ScrollRect>().content;
        
        oldPosition = content.position.y;
    }
    void Update()
    {
        newPosition = content.position.y;
        if (newPosition - oldPosition > 0.1 || newPosition - oldPosition < -0.1)                         //记录上一帧时候的值，用此帧的值去减，就得到速度（为了得到一个正负数的范围）
        {
            if (IsGetDown)
            {
                transform.GetComponent<Button>().enabled = false;
            }
        }
        oldPosition = newPosition;
    }
}
