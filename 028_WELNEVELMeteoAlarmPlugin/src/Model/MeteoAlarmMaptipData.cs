/*
 * Bindable holder for the maptip: an area name plus the warnings shown for it. Each setter raises
 * a change notification for its own property on every assignment, even when the value is
 * unchanged, so replacing Data refreshes any binding to it.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.MeteoAlarmPlugin.Model
{
    public class MeteoAlarmMaptipData : INotifyPropertyChanged
    {

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                PropertyChanged.Raise(() => Name);
            }
        }

        public List<MeteoAlarm> Data
        {
            get => _data;
            set
            {
                _data = value;
                PropertyChanged.Raise(() => Data);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private string _name;
        private List<MeteoAlarm> _data;
    }
}
