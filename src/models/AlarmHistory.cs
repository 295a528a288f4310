/*
 * Holds one alarm history entry for WPF data binding; each setter stores its value and raises
 * PropertyChanged with the property's name. The two visibility properties are computed from
 * AlarmStatus read as a code. The AlarmStatus setter raises a notice only for itself, so bindings
 * on the visibility properties are not told when the status changes.
 */
using System.ComponentModel;

namespace SELDELIA.models
{
    public class AlarmHistory : INotifyPropertyChanged
    {
        public static string ALARM_MIB_EQUIPMENT = "Equipment Alarm";
        public static string ALARM_MIB_TAG_FAILURE = "Tag detection failure Alarm";
        public static string ALARM_MIB_TAG_FAILURE_Dry_contact_ALM = "Tag detection failure Alarm(Dry contact ALM)";

        private string _alarmId;
        private string _tagNum;
        private string _alarmMib;
        private string _alarmStatus;
        private string _seriaNum;
        private string _alarmTime;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is attached.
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

        public string TagNum
        {
            get => _tagNum;
            set
            {
                _tagNum = value;
                NotifyOfPropertyChange("TagNum");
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
            // AlarmStatus must be non-null when this is read, because Equals is called on it. Only
            // the code "01" hides this one; any other value shows it.
            get => AlarmStatus.Equals("01") ? "Collapsed" : "Visible";
            set => NotifyOfPropertyChange("N_VISIBILITY");
        }


        public string A_VISIBILITY
        {
            // Mirrors N_VISIBILITY: only "00" hides this one. So "01" shows A and hides N, "00"
            // does the reverse, and a code such as "02" shows both.
            get => AlarmStatus.Equals("00") ? "Collapsed" : "Visible";
            set => NotifyOfPropertyChange("A_VISIBILITY");
        }
    }
}
