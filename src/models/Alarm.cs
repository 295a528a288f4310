/*
 * Holds one alarm for WPF data binding, and each setter raises PropertyChanged with the property's
 * own name. N_VISIBILITY and A_VISIBILITY are computed from AlarmStatus and never stored, so the
 * AlarmStatus setter also raises notices for both. Their own setters discard the value and only
 * re-raise the notice.
 */
using System.ComponentModel;

namespace SELDELIA.models
{
    public class Alarm : INotifyPropertyChanged
    {
        private string _alarmId;
        private string _alarmMib;
        private string _alarmStatus;
        private string _seriaNum;
        private string _alarmTime;

        public static string ALARM_MIB_EQUIPMENT = "Equipment Alarm";
        public static string ALARM_MIB_TAG_FAILURE = "Tag detection failure Alarm";
        public static string ALARM_MIB_TAG_FAILURE_Dry_contact_ALM = "Tag detection failure Alarm(Dry contact ALM)";
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null-conditional call makes raising a notice with no subscribers a no-op.
        /// </summary>
        public void NotifyOfPropertyChange(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string AlarmId
        {
            get => _alarmId;
            set
            {
                _alarmId = value;
                NotifyOfPropertyChange("AlarmId");
            }
        }

        public string AlarmMib
        {
            get => _alarmMib;
            set
            {
                _alarmMib = value;
                NotifyOfPropertyChange("AlarmMib");
            }
        }

        public string AlarmStatus
        {
            get => _alarmStatus;
            set
            {
                _alarmStatus = value;
                NotifyOfPropertyChange("AlarmStatus");
                // Without these two notices, a bound visibility would keep its old value after the
                // status changes.
                NotifyOfPropertyChange("N_VISIBILITY");
                NotifyOfPropertyChange("A_VISIBILITY");
            }
        }

        public string SeriaNum
        {
            get => _seriaNum;
            set
            {
                _seriaNum = value;
                NotifyOfPropertyChange("SeriaNum");
            }
        }

        public string AlarmTime
        {
            get => _alarmTime;
            set
            {
                _alarmTime = value;
                NotifyOfPropertyChange("AlarmTime");
            }
        }


        public string N_VISIBILITY
        {
            // Equals is called on the literal, so a null AlarmStatus gives Collapsed rather than
            // throwing. "Normal" shows this one, "Alarm" shows A_VISIBILITY, and any other value
            // hides both.
            get => "Normal".Equals(AlarmStatus) ? "Visible" : "Collapsed";
            set => NotifyOfPropertyChange("N_VISIBILITY");
        }


        public string A_VISIBILITY
        {
            get => "Alarm".Equals(AlarmStatus) ? "Visible" : "Collapsed";
            set => NotifyOfPropertyChange("A_VISIBILITY");
        }

    }
}
