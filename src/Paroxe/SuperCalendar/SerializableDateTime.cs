/*
 * Lets a DateTime survive Unity serialization by saving it as an en-US formatted string before
 * each save and parsing it back after each load.
 */
namespace Paroxe.SuperCalendar {
    using System;
    using System.Globalization;
    using System.Security.Permissions;
    using UnityEngine;

    [Serializable]
    public class SerializableDateTime : ISerializationCallbackReceiver {
        [SerializeField]
        private string m_ProxyDate;
        [NonSerialized]
        private DateTime m_DateTime = DateTime.MinValue;

        public SerializableDateTime(DateTime date) {
            this.DateTime = date;
        }

        public DateTime DateTime {
            get {
                return this.m_DateTime;
            }
            set {
                this.m_DateTime = value;
            }
        }

        public void OnAfterDeserialize() {
            // An empty or missing string leaves m_DateTime unchanged.
            if (!string.IsNullOrEmpty(this.m_ProxyDate))
                this.m_DateTime = DateTime.Parse(this.m_ProxyDate, new CultureInfo("en-US"));
        }

        public void OnBeforeSerialize() {
            // Formatting with the same fixed culture as the parse keeps the round trip independent
            // of the machine's locale.
            this.m_ProxyDate = this.m_DateTime.ToString(new CultureInfo("en-US"));
        }
    }
}
