/*
 * Logs the serialized Calendar's JPHDLBABMLB value each time this handler runs, then overwrites
 * that value with a fixed date.
 */
using UnityEngine;
using UnityEngine.UI;
using Paroxe.SuperCalendar;

public class CalendarEventExample : MonoBehaviour {
    [SerializeField]
    private Calendar m_Calendar;

    public void OnCalendarDateTimeChanged() {
        Debug.Log(m_Calendar.JPHDLBABMLB);
        // Assigns 2 May 2020 regardless of the value just logged.
        m_Calendar.JPHDLBABMLB = new System.DateTime(2020, 5, 2);
    }
}
