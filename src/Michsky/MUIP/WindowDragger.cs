using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Michsky.MUIP
{
    /// <summary>
    /// Lets the pointer drag a UI element while keeping it inside a containing rectangle:
    /// OnBeginDrag records the start positions, and each OnDrag moves the element by the pointer's
    /// travel since then.
    /// </summary>
    public class WindowDragger : UIBehaviour, IDragHandler, IBeginDragHandler
    {
        [HeaderAttribute("Resources")]
        public RectTransform dragArea;
        public RectTransform dragObject;
        Vector2 pointerOffset;
        Vector3 startPosition;

        [HeaderAttribute("Settings")]
        public bool topOnDrag = true;

        /// <summary>
        /// The element that moves is dragObject when set, otherwise this component's own
        /// RectTransform.
        /// </summary>
        RectTransform rectTransform => dragObject == null ? transform as RectTransform : dragObject;
        /// <summary>
        /// When dragArea is unset, this climbs to the topmost RectTransform ancestor; pointer
        /// positions are converted into this space.
        /// </summary>
        RectTransform canvasRectTransform
        {
            get
            {
                if (dragArea == null)
                {
                    var c = transform as RectTransform;

                    while (c.parent != null && c.parent is RectTransform)
                        c = c.parent as RectTransform;

                    return c;
                }

                else
                    return dragArea;
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector2 localPointerPosition;

            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRectTransform, eventData.position, eventData.pressEventCamera, out localPointerPosition))
            {
                // Pointer travel since drag start, in area-local coordinates: a start at (10,0)
                // and a current position of (40,5) give (30,5), which is added to startPosition.
                Vector3 offsetpos = localPointerPosition - pointerOffset;
                rectTransform.localPosition = startPosition + offsetpos;
            }

            // Runs even when the point conversion fails, so the element is pulled back inside the
            // area on every drag event.
            ClampToArea();
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            startPosition = rectTransform.localPosition;
            // Stores the pointer's start position in area space, which OnDrag subtracts to get the
            // travel.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRectTransform, eventData.position, eventData.pressEventCamera, out pointerOffset);

            // The dragger itself and the dragObject are raised only when topOnDrag
            // is set.
            if (topOnDrag == true)
                this.gameObject.transform.SetAsLastSibling();

            if (topOnDrag == true && dragObject != null)
                dragObject.transform.SetAsLastSibling();
        }

        void ClampToArea()
        {
            Vector3 pos = rectTransform.localPosition;
            // Keeps the element's rect edges within the area's rect: an area min x of -500 and an
            // element rect min x of -100 give a lower x limit of -400.
            Vector3 minLimit = canvasRectTransform.rect.min - rectTransform.rect.min;
            Vector3 maxLimit = canvasRectTransform.rect.max - rectTransform.rect.max;
            pos.x = Mathf.Clamp(rectTransform.localPosition.x, minLimit.x, maxLimit.x);
            pos.y = Mathf.Clamp(rectTransform.localPosition.y, minLimit.y, maxLimit.y);

            rectTransform.localPosition = pos;
        }

        public void Start()
        {
            if (dragArea == null)
            {
                try
                {
                    // Uses the first Canvas found; when there is none, indexing throws and the
                    // catch logs an error, leaving dragArea null.
                    var canvas = (Canvas)GameObject.FindObjectsOfType(typeof(Canvas))[0];
                    dragArea = canvas.GetComponent<RectTransform>();
                }

                catch { Debug.LogError("<b>[Movable Window]</b> Drag Area has not been assigned."); }

            }
        }
    }
}
