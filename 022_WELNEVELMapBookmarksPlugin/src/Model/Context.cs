/*
 * A context record describes a set of map layer states, with a name, text, keyboard shortcut,
 * background brush, default flags, an IncidentType and dictionaries of used infos, directions and
 * spatial infos. The constructor assigns a fresh Guid as Id, which Bookmark.ContextId refers to.
 * The Id setter is public, so a deserialized value replaces the generated one. The notifying
 * setters raise PropertyChanged on every assignment; Id, ShortcutId and the dictionaries do not
 * notify.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;
using System.Windows.Media;

using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using Newtonsoft.Json;

using Esri.ArcGISRuntime.Geometry;

namespace WELNEVEL.MapBookmarksPlugin.Model
{
    public class Context : INotifyPropertyChanged
    {
        public Context()
        {
            // Each instance gets its own new Guid; the -1 below means no shortcut number, and
            // since ShortcutId is left out of JSON, a loaded context starts at -1 too.
            Id = Guid.NewGuid();
            ShortcutId = -1;
            
        }

        public Guid Id { get; set; }

        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                PropertyChanged.Raise(() => Name);
            }
        }
        
        private string _imagePath;

        private List<LayerProperties> _layerProperties;

        private string _text;
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
                PropertyChanged.Raise(() => Text);
            }
        }

        private ModifierKeys _shortcutModifier;
        public ModifierKeys ShortcutModifier
        {
            get { return _shortcutModifier; }
            set
            {
                _shortcutModifier = value;
                PropertyChanged.Raise(() => ShortcutModifier);
            }
        }

        private Key _shorcutKey;
        public Key ShorcutKey
        {
            get { return _shorcutKey; }
            set
            {
                _shorcutKey = value;
                PropertyChanged.Raise(() => ShorcutKey);
            }
        }


        private SolidColorBrush _backgroundBrush;
        public SolidColorBrush BackgroundBrush
        {
            get { return _backgroundBrush; }
            set
            {
                _backgroundBrush = value;
                PropertyChanged.Raise(() => BackgroundBrush);
            }
        }

        /// <summary>
        /// Replacing the list notifies, but adding, removing or editing entries in the existing
        /// list does not.
        /// </summary>
        public List<LayerProperties> LayerProperties
        {
            get { return _layerProperties; }
            set { _layerProperties = value; PropertyChanged.Raise(() => LayerProperties); }
        }

        private bool _isDefault;
        public bool IsDefault
        {
            get { return _isDefault; }
            set
            {
                _isDefault = value;
                PropertyChanged.Raise(() => IsDefault);
            }
        }

        private bool _isIncidentDefault;
        /// <summary>
        /// Set independently of IsDefault; nothing here restricts either flag to a single context.
        /// </summary>
        public bool IsIncidentDefault
        {
            get { return _isIncidentDefault; }
            set
            {
                _isIncidentDefault = value;
                PropertyChanged.Raise(() => IsIncidentDefault);
            }
        }

        private IncidentType _incidentType;
        public IncidentType IncidentType
        {
            get { return _incidentType; }
            set
            {
                _incidentType = value;
                PropertyChanged.Raise(() => IncidentType);
            }
        }



        /// <summary>
        /// Browsable(false) hides these from property grids. They start null and are not created
        /// here, so callers must allocate them before adding keys.
        /// </summary>
        [Browsable(false)]
        public Dictionary<string, bool> UsedInfos { get; set; }
        /// <summary>
        /// bool? values give each direction key three states, unlike the plain bool values of the
        /// other two dictionaries.
        /// </summary>
        [Browsable(false)]
        public Dictionary<string, bool?> UsedDirections { get; set; }


        [Browsable(false)]
        public Dictionary<string, bool> UsedSpatialInfos { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Zobrazuje číslo nastavené klávesové zkratky, pokud je založená
        /// </summary>
        [JsonIgnore]
        public int ShortcutId { get; set; }


        public void SetExtent(Envelope getExtent)
        {
        }

        private bool _isFromAdmin = true;
    }
}
