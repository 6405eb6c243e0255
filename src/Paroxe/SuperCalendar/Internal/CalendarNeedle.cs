/*
 * A draggable clock hand for a calendar UI: it turns pointer drags into a new time on the parent
 * Calendar and eases itself toward the angle that matches the calendar's current time. OnEnable
 * finds the Calendar among its parents, subscribes OnTimeChanged to its MJCBFCPELMF event and
 * calls it once with the current JPHDLBABMLB value, so a target rotation exists before the first
 * Update. During a drag, OnDrag turns the hand directly and writes a rebuilt DateTime to
 * JPHDLBABMLB, while Update stops easing until OnEndDrag clears m_Dragging. OnDisable removes the
 * subscription, and m_Subscribed keeps the handler from being added twice.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Paroxe.SuperCalendar.Internal
{
    public class CalendarNeedle : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum NeedleKind
        {
            Second,
            Minute,
            Hour,
        }

        /// <summary>
        /// For a value outside the three kinds, OnTimeChanged leaves the target unchanged and
        /// OnDrag rotates the hand without changing the time.
        /// </summary>
        public CalendarNeedle.NeedleKind m_NeedleType;
        /// <summary>
        /// Screen-space pointer position, seeded from the press position and advanced by each drag
        /// delta.
        /// </summary>
        private Vector2 m_DragPosition;
        /// <summary>
        /// Set only by OnTimeChanged; Update eases the hand toward it.
        /// </summary>
        private Quaternion m_TargetRotation = Quaternion.identity;
        private Calendar m_Calendar;
        private bool m_Subscribed;
        /// <summary>
        /// True between OnBeginDrag and OnEndDrag so Update's easing does not fight the pointer.
        /// </summary>
        private bool m_Dragging;

        /// <summary>
        /// Clearing the flag lets Update resume easing toward the last target rotation.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            this.m_Dragging = false;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (this.m_Calendar == null)
                this.m_Calendar = this.GetComponentInParent<Calendar>();
            if (this.m_Subscribed)
                return;
            this.m_Calendar.MJCBFCPELMF += new Calendar.TimeChangedHandler(this.OnTimeChanged);
            this.m_Subscribed = true;
            // Immediate call sets the target rotation from the current time without waiting for a
            // change.
            this.OnTimeChanged(this.m_Calendar.JPHDLBABMLB);
        }

        public void OnDrag(PointerEventData eventData)
        {
            this.m_DragPosition += eventData.delta;
            Vector3 worldPoint;
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(this.transform as RectTransform, this.m_DragPosition, eventData.pressEventCamera, out worldPoint))
            {
                // Direction from the pointer to the hand's pivot; Atan2 times degrees per radian
                // gives its angle, folded into 0 to 360.
                Vector3 normalized = (base.transform.position - worldPoint).normalized;
                float angle = Mathf.Atan2(normalized.y, normalized.x) * 57.29578f;
                if (angle < 0.0)
                    angle = 360f + angle;
                float clockwiseAngle = 360f - angle;
                // The old rotation is kept so its reading can be compared with the new one below.
                Quaternion localRotation = base.transform.localRotation;
                // The Z angle works out to the pointer angle plus 90, turning the hand toward the
                // pointer.
                base.transform.localRotation = Quaternion.Euler(0f, 0f, -clockwiseAngle + 90f);
                if (this.m_NeedleType == CalendarNeedle.NeedleKind.Minute)
                {
                    // Six degrees per minute with clockwise as negative Z, e.g. z 354 gives 60 -
                    // 59 = 1 and z 270 gives 15; integer division happens after the cast.
                    int previous = (60 - (int)localRotation.eulerAngles.z / 6) % 60;
                    int current = (60 - (int)this.transform.localRotation.eulerAngles.z / 6) % 60;
                    int carry = 0;
                    // Passing from above 45 to below 15 means crossing the top going forward, so
                    // the hour carries +1, and the reverse carries -1; e.g. 58 to 2 gives carry 1.
                    if (previous < 60 && previous > 45 && (current < previous && current < 15))
                        carry = 1;
                    else if (current < 60 && current > 45 && (previous < current && previous < 15))
                        carry = -1;
                    Calendar calendar = this.m_Calendar;
                    // Every field comes from the time shifted by carry hours, with only the minute
                    // replaced, so 10:58 dragged to 2 becomes 11:02 and day or month rollover
                    // follows AddHours.
                    DateTime dateTime = this.m_Calendar.JPHDLBABMLB;
                    int year = dateTime.AddHours(carry).Year;
                    dateTime = this.m_Calendar.JPHDLBABMLB;
                    int month = dateTime.AddHours(carry).Month;
                    dateTime = this.m_Calendar.JPHDLBABMLB;
                    int day = dateTime.AddHours(carry).Day;
                    dateTime = this.m_Calendar.JPHDLBABMLB;
                    int hour = dateTime.AddHours(carry).Hour;
                    int minute = current;
                    dateTime = this.m_Calendar.JPHDLBABMLB;
                    int second = dateTime.AddHours(carry).Second;
                    dateTime = this.m_Calendar.JPHDLBABMLB;
                    int millisecond = dateTime.AddHours(carry).Millisecond;
                    dateTime = this.m_Calendar.JPHDLBABMLB;
                    DateTimeKind kind = dateTime.AddHours(carry).Kind;
                    DateTime newDateTime = new DateTime(year, month, day, hour, minute, second, millisecond, kind);
                    calendar.JPHDLBABMLB = newDateTime;
                }
                else if (this.m_NeedleType == CalendarNeedle.NeedleKind.Second)
                {
                    // Same reading and crossing rule as the minute hand, but the carry is applied
                    // in minutes and the second is replaced.
                    int previous = (60 - (int)localRotation.eulerAngles.z / 6) % 60;
                    int current = (60 - (int)this.transform.localRotation.eulerAngles.z / 6) % 60;
                    int carry = 0;
                    if (previous < 60 && previous > 45 && (current < previous && current < 15))
                        carry = 1;
                    else if (current < 60 && current > 45 && (previous < current && previous < 15))
                        carry = -1;
                    Calendar calendar = this.m_Calendar;
                    DateTime dateTime = this.m_Calendar.JPHDLBABMLB;
                    int year = dateTime.AddMinutes(carry).Year;
                    dateTime = this.m_Calendar.JPHDLBABMLB;
                    int month = dateTime.AddMinutes(carry).Month;
                    dateTime = this.m_Calendar.JPHDLBABMLB;
                    int day = dateTime.AddMinutes(carry).Day;
                    dateTime = this.m_Calendar.JPHDLBABMLB;
                    int hour = dateTime.AddMinutes(carry).Hour;
                    dateTime = this.m_Calendar.JPHDLBABMLB;
                    int minute = dateTime.AddMinutes(carry).Minute;
                    int second = current;
                    dateTime = this.m_Calendar.JPHDLBABMLB;
                    int millisecond = dateTime.AddMinutes(carry).Millisecond;
                    dateTime = this.m_Calendar.JPHDLBABMLB;
                    DateTimeKind kind = dateTime.AddMinutes(carry).Kind;
                    DateTime newDateTime = new DateTime(year, month, day, hour, minute, second, millisecond, kind);
                    calendar.JPHDLBABMLB = newDateTime;
                }
                else
                {
                    if (this.m_NeedleType != CalendarNeedle.NeedleKind.Hour)
                        return;
                    int hour = this.m_Calendar.JPHDLBABMLB.Hour;
                    // Thirty degrees per hour on a 12-hour face, so the readings run 0 to 11.
                    int previous = (12 - (int)localRotation.eulerAngles.z / 30) % 12;
                    int current = (12 - (int)this.transform.localRotation.eulerAngles.z / 30) % 12;
                    // Crossing the top makes the reading continuous, e.g. previous 11 and current
                    // 1 become 11 and 13, a delta of 2.
                    if (previous < 12 && previous > 9 && (current < previous && current < 3))
                        current += 12;
                    else if (current < 12 && current > 9 && (previous < current && previous < 3))
                        current -= 12;
                    if (hour != previous)
                    {
                        previous += 12;
                        current += 12;
                    }
                    int hourDelta = current - previous;
                    // The delta goes through AddHours so date rollover follows DateTime, and
                    // minute, second and millisecond stay as they were.
                    this.m_Calendar.JPHDLBABMLB = new DateTime(this.m_Calendar.JPHDLBABMLB.AddHours(hourDelta).Year, this.m_Calendar.JPHDLBABMLB.AddHours(hourDelta).Month, this.m_Calendar.JPHDLBABMLB.AddHours(hourDelta).Day, this.m_Calendar.JPHDLBABMLB.AddHours(hourDelta).Hour, this.m_Calendar.JPHDLBABMLB.AddHours(hourDelta).Minute, this.m_Calendar.JPHDLBABMLB.AddHours(hourDelta).Second, this.m_Calendar.JPHDLBABMLB.AddHours(hourDelta).Millisecond, this.m_Calendar.JPHDLBABMLB.AddHours(hourDelta).Kind);
                }
            }
        }

        private void Update()
        {
            if (this.m_Dragging)
                return;
            // The Lerp factor of deltaTime times 5 covers about 8 percent of the remaining angle
            // per frame at 60 fps.
            this.transform.localRotation = Quaternion.Lerp(this.transform.localRotation, this.m_TargetRotation, Time.deltaTime * 5f);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Starting from the press position lets the summed deltas track the pointer's current
            // position.
            this.m_DragPosition = eventData.pressPosition;
            this.m_Dragging = true;
        }

        private void OnTimeChanged(DateTime time)
        {
            if (this.m_NeedleType == CalendarNeedle.NeedleKind.Minute)
            {
                // Six degrees per minute plus a seconds fraction, negative for clockwise; e.g.
                // 15:30 gives -90 - 3 = -93.
                this.m_TargetRotation = Quaternion.Euler(0f, 0f, -time.Minute * 6f - (float)((double)time.Second / 60.0 * 6.0));
            }
            else
            {
                // The second hand uses 6 degrees per second with no sub-second part.
                if (this.m_NeedleType != CalendarNeedle.NeedleKind.Second)
                {
                    if (this.m_NeedleType != CalendarNeedle.NeedleKind.Hour)
                        return;
                    // Hour runs 0 to 23, so afternoon angles pass 360 and land on the same pose;
                    // e.g. 14:30 gives -420 - 15 = -435, the same as 2:30.
                    this.m_TargetRotation = Quaternion.Euler(0f, 0f, -time.Hour * 6f * 5f - (float)((double)time.Minute / 60.0 * 30.0));
                }
                else
                    this.m_TargetRotation = Quaternion.Euler(0f, 0f, -time.Second * 6f);
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (!this.m_Subscribed)
                return;
            // A new delegate over the same method and instance compares equal, so this removes the
            // handler added in OnEnable.
            this.m_Calendar.MJCBFCPELMF -= new Calendar.TimeChangedHandler(this.OnTimeChanged);
            this.m_Subscribed = false;
        }
    }
}
