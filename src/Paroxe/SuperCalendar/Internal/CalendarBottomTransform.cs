/*
 * Keeps this object's RectTransform height in step with the content layout group of the calendar's
 * second panel, resizing whenever that group raises DimensionsChanged. The handler is attached in
 * OnEnable and detached in OnDisable.
 */
using Paroxe.SuperCalendar;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Paroxe.SuperCalendar.Internal
{
    [ExecuteInEditMode]
    public class CalendarBottomTransform : UIBehaviour
    {
        private Calendar _calendar;

        protected override void OnEnable()
        {
            _calendar = GetComponentInParent<Calendar>();

            if (_calendar.m_Panels[1].GetContentLayoutGroup() != null)
            {
                _calendar.m_Panels[1].GetContentLayoutGroup().DimensionsChanged += OnDimensionsChanged;
            }
        }

        protected override void OnDisable()
        {
            if (_calendar.m_Panels[1].GetContentLayoutGroup() != null)
            {
                // Detaching here stops resizes while this component is disabled.
                _calendar.m_Panels[1].GetContentLayoutGroup().DimensionsChanged -= OnDimensionsChanged;
            }
        }

        private void OnDimensionsChanged(object sender)
        {
            if (_calendar.m_Panels[1].GetContentLayoutGroup() == null)
                return;

            RectTransform rectTransform = this.transform as RectTransform;
            // Width stays unchanged. Height is the grid height plus the panel's top padding, minus
            // 3. For example, 200 + 10 − 3 gives 207.
            rectTransform.sizeDelta = new Vector2(
                rectTransform.sizeDelta.x,
                _calendar.m_Panels[1].GetContentLayoutGroup().CellGridSize.y + _calendar.m_Panels[1].m_TopPadding - 3f);
        }
    }
}
