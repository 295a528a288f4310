/*
 * Holds one tag entry for WPF data binding: a bool isSelect alongside string fields. Each setter
 * stores the value and raises PropertyChanged with its property's name. N_VISIBILITY and
 * A_VISIBILITY are derived from TagStatus, so the TagStatus setter also raises notices for both.
 * Their own setters ignore the value and only re-raise the notice.
 */
using System;
using System.ComponentModel;

namespace SELDELIA.models
{
    public class AntLabel : INotifyPropertyChanged
    {
        private string _tagId;
        private bool _isSelect;
        private string _tagNum;
        private string _tagInfo;
        private string _probenNum;
        private string _antennaInfo;
        private string _tagTime;
        private string _tagStatus;
        private string _seriaNum;
        private string _cTime;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invokes handlers only if one is attached.
        /// </summary>
        public void NotifyOfPropertyChange(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string TagId
        {
            get => _tagId;
            set
            {
                _tagId = value;
                NotifyOfPropertyChange("TagId");
            }
        }

        /// <summary>
        /// The notice uses the same lower-case name, "isSelect", which bindings must match exactly.
        /// </summary>
        public bool isSelect
        {
            get => _isSelect;
            set
            {
                _isSelect = value;
                NotifyOfPropertyChange("isSelect");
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

        public string TagInfo
        {
            get => _tagInfo;
            set
            {
                _tagInfo = value;
                NotifyOfPropertyChange("TagInfo");
            }
        }

        public string ProbenNum
        {
            get => _probenNum;
            set
            {
                _probenNum = value;
                NotifyOfPropertyChange("ProbenNum");
            }
        }

        public string AntennaInfo
        {
            get => _antennaInfo;
            set
            {
                _antennaInfo = value;
                NotifyOfPropertyChange("AntennaInfo");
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

        public string TagStatus
        {
            get => _tagStatus;
            set
            {
                _tagStatus = value;
                NotifyOfPropertyChange("TagStatus");
                // These are announced here because both visibility values are computed from
                // TagStatus and would otherwise stay stale in the view.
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

        public string CTime
        {
            get => _cTime;
            set
            {
                _cTime = value;
                NotifyOfPropertyChange("CTime");
            }
        }

        public string N_VISIBILITY
        {
            // TagStatus must be non-null when this is read, because Equals is called on it.
            // "Normal" gives Visible, and anything else gives Collapsed.
            get => TagStatus.Equals("Normal") ? "Visible" : "Collapsed";
            set => NotifyOfPropertyChange("N_VISIBILITY");
        }

        public string A_VISIBILITY
        {
            // Same rule with "Alarm". For TagStatus "Alarm", this is Visible and N_VISIBILITY is
            // Collapsed, while a value such as "Unknown" collapses both.
            get => TagStatus.Equals("Alarm") ? "Visible" : "Collapsed";
            set => NotifyOfPropertyChange("A_VISIBILITY");
        }
    }
}
