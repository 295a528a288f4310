/*
 * Holds one record's settings and status for WPF data binding, with every value kept as a string.
 * Each setter stores the value and raises PropertyChanged with the property's name. There is no
 * validation and no check for an unchanged value, so assigning the same value still notifies.
 */
using System;
using System.ComponentModel;

namespace SELDELIA.models
{
    public class AntInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields start as null, so each getter returns null until its setter runs.
        /// </summary>
        private string _antId;
        private string _ipAddress;
        private string _port;
        private string _seriaNum;
        private string _modelName;
        private string _version;
        private string _frequency;
        private string _power;
        private string _pollCycle;
        private string _timeDiff;
        private string _pollStatus;
        private string _alarmCycle;
        private string _mTime;
        private string _cTime;
        private string _alarmTime;
        private string _tagTime;
        private string _tagStatusTime;
        private string _historyTime;


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given name and does nothing when no handler is attached.
        /// The name must match a property exactly for bindings to refresh.
        /// </summary>
        public void NotifyOfPropertyChange(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The literal passed to NotifyOfPropertyChange in each setter must stay equal to the
        /// property name. If a property is renamed without it, bindings on that property stop
        /// refreshing.
        /// </summary>
        public string AntId
        {
            get => _antId;
            set
            {
                _antId = value;
                NotifyOfPropertyChange("AntId");
            }
        }

        /// <summary>
        /// No address format is checked; any string, including null, is stored and announced.
        /// </summary>
        public string IpAddress
        {
            get => _ipAddress;
            set
            {
                _ipAddress = value;
                NotifyOfPropertyChange("IpAddress");
            }
        }

        /// <summary>
        /// Stored as text and not parsed or range-checked here, so a non-numeric port is accepted
        /// as given.
        /// </summary>
        public string Port
        {
            get => _port;
            set
            {
                _port = value;
                NotifyOfPropertyChange("Port");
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

        public string ModelName
        {
            get => _modelName;
            set
            {
                _modelName = value;
                NotifyOfPropertyChange("ModelName");
            }
        }

        public string Version
        {
            get => _version;
            set
            {
                _version = value;
                NotifyOfPropertyChange("Version");
            }
        }

        /// <summary>
        /// Frequency and Power are held as text, with no parsing or range check in this class.
        /// </summary>
        public string Frequency
        {
            get => _frequency;
            set
            {
                _frequency = value;
                NotifyOfPropertyChange("Frequency");
            }
        }

        public string Power
        {
            get => _power;
            set
            {
                _power = value;
                NotifyOfPropertyChange("Power");
            }
        }

        public string PollCycle
        {
            get => _pollCycle;
            set
            {
                _pollCycle = value;
                NotifyOfPropertyChange("PollCycle");
            }
        }

        /// <summary>
        /// Held as a string like the rest; this class does no arithmetic on it.
        /// </summary>
        public string TimeDiff
        {
            get => _timeDiff;
            set
            {
                _timeDiff = value;
                NotifyOfPropertyChange("TimeDiff");
            }
        }

        public string PollStatus
        {
            get => _pollStatus;
            set
            {
                _pollStatus = value;
                NotifyOfPropertyChange("PollStatus");
            }
        }

        public string AlarmCycle
        {
            get => _alarmCycle;
            set
            {
                _alarmCycle = value;
                NotifyOfPropertyChange("AlarmCycle");
            }
        }

        /// <summary>
        /// The time properties from here down are plain strings with no enforced format, so
        /// comparing them compares text, not dates.
        /// </summary>
        public string MTime
        {
            get => _mTime;
            set
            {
                _mTime = value;
                NotifyOfPropertyChange("MTime");
            }
        }

        public string CTime
        {
            get => _cTime;
            set
            {
                _cTime = value;
                NotifyOfPropertyChange("CTime");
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

        public string TagTime
        {
            get => _tagTime;
            set
            {
                _tagTime = value;
                NotifyOfPropertyChange("TagTime");
            }
        }

        public string TagStatusTime
        {
            get => _tagStatusTime;
            set
            {
                _tagStatusTime = value;
                NotifyOfPropertyChange("TagStatusTime");
            }
        }

        public string HistoryTime
        {
            get => _historyTime;
            set
            {
                _historyTime = value;
                NotifyOfPropertyChange("HistoryTime");
            }
        }

    }
}
