/*
 * Holds one operation log entry for WPF data binding, with every field a string. Each setter
 * stores the value and raises PropertyChanged with the property's name. There is no check for an
 * unchanged value, so repeated assignment notifies each time.
 */
using System.ComponentModel;

namespace SELDELIA.models
{
    public class OperaLog : INotifyPropertyChanged
    {
        private string _ipAddress;
        private string _content;
        private string _detail;
        private string _result;
        private string _seriaNum;
        private string _cTime;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Handlers run only if one is attached. The name must match a property exactly for
        /// bindings to refresh.
        /// </summary>
        public void NotifyOfPropertyChange(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string IpAddress
        {
            get => _ipAddress;
            set
            {
                _ipAddress = value;
                NotifyOfPropertyChange("IpAddress");
            }
        }

        public string Content
        {
            get => _content;
            set
            {
                _content = value;
                NotifyOfPropertyChange("Content");
            }
        }

        public string Detail
        {
            get => _detail;
            set
            {
                _detail = value;
                NotifyOfPropertyChange("Detail");
            }
        }

        /// <summary>
        /// Result is free text; no fixed set of values is enforced here.
        /// </summary>
        public string Result
        {
            get => _result;
            set
            {
                _result = value;
                NotifyOfPropertyChange("Result");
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

        /// <summary>
        /// CTime is a string, so no date format is enforced.
        /// </summary>
        public string CTime
        {
            get => _cTime;
            set
            {
                _cTime = value;
                NotifyOfPropertyChange("CTime");
            }
        }
    }
}
