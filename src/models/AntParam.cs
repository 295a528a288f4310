/*
 * Holds one parameter definition and its current value for WPF data binding; every setter stores
 * the string and raises PropertyChanged with the property's name. GET_VISIBILITY and
 * SET_VISIBILITY are derived from RwType and store nothing. The RwType setter raises a notice only
 * for itself, so bindings on the two visibility properties refresh only when their own setters
 * re-raise the notice.
 */
using System;
using System.ComponentModel;

namespace SELDELIA.models
{
    public class AntParam : INotifyPropertyChanged
    {
        private string _paramId;
        private string _paramName;
        private string _rwType;
        private string _getOID;
        private string _setOID;
        private string _paramType;
        private string _getRule;
        private string _setRule;
        private string _cTime;
        private string _seriaNum;
        private string _paramValue;
        private string _aTime;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when there are no subscribers. The name passed must match a property for
        /// WPF to refresh it.
        /// </summary>
        public void NotifyOfPropertyChange(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string ParamId
        {
            get => _paramId;
            set
            {
                _paramId = value;
                NotifyOfPropertyChange("ParamId");
            }
        }

        public string ParamName
        {
            get => _paramName;
            set
            {
                _paramName = value;
                NotifyOfPropertyChange("ParamName");
            }
        }

        /// <summary>
        /// The two visibility properties below compare this value case-sensitively against
        /// "ReadOnly" and "WriteOnly".
        /// </summary>
        public string RwType
        {
            get => _rwType;
            set
            {
                _rwType = value;
                NotifyOfPropertyChange("RwType");
            }
        }

        public string GetOID
        {
            get => _getOID;
            set
            {
                _getOID = value;
                NotifyOfPropertyChange("GetOID");
            }
        }

        public string SetOID
        {
            get => _setOID;
            set
            {
                _setOID = value;
                NotifyOfPropertyChange("SetOID");
            }
        }

        public string ParamType
        {
            get => _paramType;
            set
            {
                _paramType = value;
                NotifyOfPropertyChange("ParamType");
            }
        }

        public string GetRule
        {
            get => _getRule;
            set
            {
                _getRule = value;
                NotifyOfPropertyChange("GetRule");
            }
        }

        public string SetRule
        {
            get => _setRule;
            set
            {
                _setRule = value;
                NotifyOfPropertyChange("SetRule");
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
        /// Held as a string whatever ParamType says; this class does not convert or check it.
        /// </summary>
        public string ParamValue
        {
            get => _paramValue;
            set
            {
                _paramValue = value;
                NotifyOfPropertyChange("ParamValue");
            }
        }

        public string ATime
        {
            get => _aTime;
            set
            {
                _aTime = value;
                NotifyOfPropertyChange("ATime");
            }
        }

        public string GET_VISIBILITY
        {
            // RwType must be non-null here, because Equals is called on it. Only "WriteOnly" hides
            // the get side.
            get => RwType.Equals("WriteOnly") ? "Collapsed" : "Visible";
            // The assigned value is discarded. Assigning anything only re-raises the notice, so a
            // bound view re-reads the computed value.
            set => NotifyOfPropertyChange("GET_VISIBILITY");
        }

        public string SET_VISIBILITY
        {
            // Only "ReadOnly" hides the set side. So "ReadOnly" shows get only, "WriteOnly" shows
            // set only, and any other value, such as "ReadWrite", shows both.
            get => RwType.Equals("ReadOnly") ? "Collapsed" : "Visible";
            set => NotifyOfPropertyChange("SET_VISIBILITY");
        }
    }
}
