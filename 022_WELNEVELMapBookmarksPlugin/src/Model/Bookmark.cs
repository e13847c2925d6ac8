/*
 * A bookmark record holds a named map extent with optional text, a keyboard shortcut, a background
 * brush, a default flag and an optional link to a Context by its Id. The notifying setters store
 * the value and then raise PropertyChanged through the Raise extension, even when the value is
 * unchanged. Extent, ShortcutId and ContextId are auto-properties and notify nothing. GetExtent
 * and SetExtent convert between the stored Extent and an ArcGIS Envelope.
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
    public class Bookmark : INotifyPropertyChanged
    {
        public Bookmark()
        {
            // -1 means no shortcut number yet. ShortcutId is left out of JSON, so a deserialized
            // bookmark also gets -1 from this constructor.
            ShortcutId = -1;
            
        }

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
                // Notifies on every assignment, including an assignment of the same value.
                PropertyChanged.Raise(() => Name);
            }
        }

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

        /// <summary>
        /// Setting a new Extent does not notify, so bound views are not told that the area changed.
        /// </summary>
        public Extent Extent { get; set; }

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

        private List<LayerProperties> _layerProperties;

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

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Zobrazuje číslo nastavené klávesové zkratky, pokud je založená
        /// </summary>
        [JsonIgnore]
        public int ShortcutId { get; set; }

        /// <summary>
        /// pokud je nastaven context, ulož jeho ID
        /// </summary>
        public Guid? ContextId { get; set; }

        /// <summary>
        /// Vrátí zadaný rozsah záložky
        /// </summary>
        /// <returns></returns>
        public Envelope GetExtent()
        {
            // Extent must be set first or this throws; each call builds a new Envelope from the
            // four stored numbers.
            return new Envelope(Extent.XMin, Extent.YMin, Extent.XMax, Extent.YMax);
        }

        /// <summary>
        /// Upraví rozsah území záložky
        /// </summary>
        /// <param name="extent">Nová hodnota rozsahu území</param>
        public void SetExtent(Envelope extent)
        {
            // Only the four coordinates are copied, so the envelope's spatial reference is not
            // kept.
            Extent = new Extent()
            {
                XMin = extent.XMin,
                YMin = extent.YMin,
                XMax = extent.XMax,
                YMax = extent.YMax
            };
        }

        private bool _isFromAdmin = true;
    }

    /// <summary>
    /// A plain holder of a bookmark's bounds, with no spatial reference and no change notification.
    /// </summary>
    public class Extent
    {
        public double XMin { get; set; }
        public double YMin { get; set; }
        public double XMax { get; set; }
        public double YMax { get; set; }
    }
}
