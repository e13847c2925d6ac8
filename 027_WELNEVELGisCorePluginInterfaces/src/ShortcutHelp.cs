using System.ComponentModel;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.GisCore.PluginInterfaces
{
  
  /// <summary>
    /// this class represents data for command (description and text) which can be shown in configuration. Not all commands are registered, only the most important ones.
    /// </summary>
    public class ShortcutHelp : INotifyPropertyChanged
    {
        // this constructor is here for deserialization
        public ShortcutHelp()
        {
        }

        /// <summary>
        /// Only Help raises PropertyChanged; Shortcut, Index and Id change silently, so bindings on
        /// them refresh only when rebound.
        /// </summary>
        private string _help;

        /// <summary>
        /// /this property is empty when not used in conguration
        /// </summary>
        public string Help
        {
            get { return _help; }
            set
            {
                _help = value;
                // Raised after the field is set, so handlers read the new value; an unchanged
                // value is still announced.
                PropertyChanged.Raise(() => Help);
            }
        }

        public string Shortcut { get; set; }
        public int Index { get; set; }
        public int Id { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
