/*
 * Holds one data source entry for WPF data binding, with every field a string. Each setter stores
 * the value without validation and raises PropertyChanged with the property's name, so a bound
 * view picks up each assignment.
 */
using System;
using System.ComponentModel;

namespace SELDELIA.models
{
    public class DataSourceModel : INotifyPropertyChanged
    {
        /// <summary>
        /// All fields start null, so each getter returns null until its setter has run.
        /// </summary>
        private string _name;
        private string _type;
        private string _description;
        private string _defaultValue;
        private string _probenNumber;
        private string _status;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Null-conditional invoke: raising a notice with no subscribers does nothing.
        /// </summary>
        public void NotifyOfPropertyChange(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                NotifyOfPropertyChange("Name");
            }
        }

        /// <summary>
        /// Type is only stored; nothing in this class depends on it.
        /// </summary>
        public string Type
        {
            get => _type;
            set
            {
                _type = value;
                NotifyOfPropertyChange("Type");
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                NotifyOfPropertyChange("Description");
            }
        }

        public string DefaultValue
        {
            get => _defaultValue;
            set
            {
                _defaultValue = value;
                NotifyOfPropertyChange("DefaultValue");
            }
        }

        /// <summary>
        /// Stored as text with no numeric check.
        /// </summary>
        public string ProbenNumber
        {
            get => _probenNumber;
            set
            {
                _probenNumber = value;
                NotifyOfPropertyChange("ProbenNumber");
            }
        }

        public string Status
        {
            get => _status;
            set
            {
                _status = value;
                NotifyOfPropertyChange("Status");
            }
        }
    }
}
