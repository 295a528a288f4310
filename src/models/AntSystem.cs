/*
 * Holds system-wide values for WPF data binding: a version, a language and a registration time,
 * all as strings. Each setter stores the value and raises PropertyChanged with the property's
 * name, even when the value is unchanged.
 */
using System.ComponentModel;

namespace SELDELIA.models
{
    public class AntSystem : INotifyPropertyChanged
    {
        private string _systemVersion;
        private string _language;
        private string _registerTime;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null-conditional invoke does nothing when no handler is attached.
        /// </summary>
        public void NotifyOfPropertyChange(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string SystemVersion
        {
            get => _systemVersion;
            set
            {
                _systemVersion = value;
                NotifyOfPropertyChange("SystemVersion");
            }
        }

        public string Language
        {
            get => _language;
            set
            {
                _language = value;
                NotifyOfPropertyChange("Language");
            }
        }

        public string RegisterTime
        {
            get => _registerTime;
            set
            {
                _registerTime = value;
                NotifyOfPropertyChange("RegisterTime");
            }
        }
    }
}
