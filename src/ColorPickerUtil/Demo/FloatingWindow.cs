/*
 * Drags a target transform with the mouse: pressing records the target's offset from the cursor,
 * Update follows the cursor with that offset each frame, and releasing stops it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace ColorPickerUtil.Demo
{
    public class FloatingWindow : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField]
        Transform target;

        bool m_Dragging;

        Vector3 m_Offset;

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            m_Dragging = false;
        }

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            m_Dragging = true;
            // Keeping this offset stops the grabbed point from jumping to the cursor; a target at
            // (100,100) grabbed at (90,95) stays 10 right and 5 up.
            m_Offset = target.position - Input.mousePosition;
        }

        void Update()
        {
            if (!m_Dragging)
            {
                return;
            }

            target.position = Input.mousePosition + m_Offset;
        }
    }
}
