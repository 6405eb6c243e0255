/*
 * Invokes onGlobalClick on each frame the left mouse button is pressed down.
 */
using UnityEngine;
public class GlobalClickListener : MonoBehaviour
{
    // 自定义事件
    public delegate void ClickHandler();
    public ClickHandler onGlobalClick;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            onGlobalClick?.Invoke();
        }
    }
}
