// Stands in for Paroxe SuperCalendar's Calendar and Internal.CalendarLayoutGroup (the other parts are in
// src/Paroxe). Written from the callers: CalendarNeedle reads/sets the date-time and listens to its change event,
// CalendarBottomContent/Transform read the panel flag, the panels and the day grid size. The obfuscated member
// names are the ones src calls: JPHDLBABMLB (date-time), MJCBFCPELMF (changed event), JOJJIDAABOC (animate panels).
// In place of the package's day grid, one input field shows the date and time and takes a typed one.
using System;
using System.Globalization;
using TMPro;
using UnityEngine;
using Paroxe.SuperCalendar.Internal;

namespace Paroxe.SuperCalendar
{
    public class Calendar : MonoBehaviour
    {
        public delegate void TimeChangedHandler(DateTime dateTime);

        /// <summary>Raised with the new value whenever JPHDLBABMLB changes.</summary>
        public event TimeChangedHandler MJCBFCPELMF;

        /// <summary>When false, panel transitions jump to their end.</summary>
        public bool JOJJIDAABOC = true;

        public CalendarBottomContent[] m_Panels = new CalendarBottomContent[0];

        /// <summary>Shows the selected date and time; a date typed into it (2019-11-12, or with a time) is selected.</summary>
        public TMP_InputField m_DateTimeInput;

        DateTime m_DateTime = DateTime.Now;

        public DateTime JPHDLBABMLB
        {
            get { return m_DateTime; }
            set
            {
                if (value == m_DateTime) return;
                m_DateTime = value;
                ShowDateTime();
                if (MJCBFCPELMF != null) MJCBFCPELMF(value);
            }
        }

        void Awake()
        {
            if (m_DateTimeInput != null) m_DateTimeInput.onEndEdit.AddListener(OnDateTimeTyped);
        }

        void OnEnable() { ShowDateTime(); }

        void OnDateTimeTyped(string text)
        {
            DateTime typed;
            if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out typed)) JPHDLBABMLB = typed;
            ShowDateTime();
        }

        void ShowDateTime()
        {
            if (m_DateTimeInput != null) m_DateTimeInput.SetTextWithoutNotify(m_DateTime.ToString("yyyy-MM-dd HH:mm:ss"));
        }
    }
}

namespace Paroxe.SuperCalendar.Internal
{
    /// <summary>The day grid of a calendar panel: cellSize times (columns, rows).</summary>
    public class CalendarLayoutGroup : MonoBehaviour
    {
        public delegate void DimensionsChangedHandler(object sender);

        /// <summary>Raised when the grid's rect changes size (and once at Start).</summary>
        public event DimensionsChangedHandler DimensionsChanged;

        public Vector2 cellSize = new Vector2(40f, 30f);
        public int columns = 7;
        public int rows = 6;

        public Vector2 CellGridSize { get { return new Vector2(cellSize.x * columns, cellSize.y * rows); } }

        void Start() { RaiseDimensionsChanged(); }

        void OnRectTransformDimensionsChange() { RaiseDimensionsChanged(); }

        void RaiseDimensionsChanged()
        {
            if (DimensionsChanged != null) DimensionsChanged(this);
        }
    }
}
