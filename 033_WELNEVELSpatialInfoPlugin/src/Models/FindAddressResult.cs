/*
 * Wraps one geocoding candidate as a bindable result row, and many of its setters raise a change
 * notification through the Raise extension. Both constructors store the candidate, assign a fresh
 * GUID and seed a seven-slot Results list with the label in slot 0. ResultsString joins selected
 * Results slots into one display line. Update raises the notifications for RowDetailInfoResult and
 * ResultsString, which no setter raises, so callers use it after the data behind either changes.
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Tasks.Geocoding;
using System.ComponentModel;
using System.Windows.Media;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.PluginInterfaces;
using Telerik.Windows.Controls;

namespace WELNEVEL.SpatialInfoPlugin.Models;

public class FindAddressResult : INotifyPropertyChanged
{
    private Color _color;
    private string _id;
    private bool _isSelected;
    private string _text;
    private LocatorProfile _locatorProfile;
    private string _sourceText;
    private List<string> _results;
    private string _description;
    private Esri.ArcGISRuntime.Geometry.Geometry _geometry;

    /// <summary>
    /// Copies the label, display location, score and attributes of the custom result into a new
    /// AddressCandidate, so both constructors end in the same state.
    /// </summary>
    public FindAddressResult(CustomGeocodeResult geocodeResult)
    {
        AddressCandidate = new AddressCandidate(geocodeResult.Label, geocodeResult.DisplayLocation, geocodeResult.Score,
            geocodeResult.Attributes);
        // A new GUID per instance, so two results built from the same candidate still get
        // different Uuid values.
        Uuid = Guid.NewGuid().ToString();
        // Slots 1 to 6 start null, and GetResultsString reads only slots 1, 2, 3 and 5, so a fresh
        // result has an empty ResultsString until those slots are filled.
        Results = new List<string> { AddressCandidate.Label, null, null, null, null, null, null };
    }

    public FindAddressResult(AddressCandidate addressCandidate)
    {
        AddressCandidate = addressCandidate;
        Uuid = Guid.NewGuid().ToString();
        Results = new List<string> { addressCandidate.Label, null, null, null, null, null, null };
    }

    public string Uuid { get; }

    public Color Color
    {
        get => _color;
        set
        {
            _color = value;
            PropertyChanged.Raise(() => Color);
        }
    }

    /// <summary>
    /// A new brush is built from the current Color on every read.
    /// </summary>
    public Brush Brush => new SolidColorBrush(Color);

    /// <summary>
    /// X and Y read the candidate's location directly, in whatever spatial reference that location
    /// carries.
    /// </summary>
    public double X => AddressCandidate.Location.X;

    public double Y => AddressCandidate.Location.Y;

    public string Id
    {
        get => _id;
        set
        {
            _id = value;
            PropertyChanged.Raise(() => Id);
        }
    }

    public AddressCandidate AddressCandidate
    {
        get => _addressCandidate;
        // Only the constructors assign the candidate; the setter raises IsValidCoords because that
        // value is computed from the candidate's location.
        private set
        {
            _addressCandidate = value;
            PropertyChanged.Raise(() => IsValidCoords);
        }
    }

    public int Index { get; set; }

    private double _score;

    public double Score
    {
        get => _score;
        set
        {
            _score = value;
            PropertyChanged.Raise(() => Score);
        }
    }

    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            _isSelected = value;
            PropertyChanged.Raise(() => IsSelected);
        }
    }

    public string Text
    {
        get => _text;
        set
        {
            _text = value;
            PropertyChanged.Raise(() => Text);
        }
    }
    public LocatorProfile LocatorProfile
    {
        get => _locatorProfile;
        set
        {
            _locatorProfile = value;
            PropertyChanged.Raise(() => LocatorProfile);
        }
    }

    public string SourceText
    {
        get => _sourceText;
        set
        {
            _sourceText = value;
            PropertyChanged.Raise(() => SourceText);
        }
    }

    public List<string> Results
    {
        get => _results;
        set
        {
            _results = value;
            PropertyChanged.Raise(() => Results);
        }
    }

    public string ResultsString => GetResultsString();

    public string Description
    {
        get => _description;
        set
        {
            _description = value;
            PropertyChanged.Raise(() => Description);
        }
    }

    public Esri.ArcGISRuntime.Geometry.Geometry Geometry
    {
        get => _geometry;
        set
        {
            _geometry = value;
            PropertyChanged.Raise(() => Geometry);
        }
    }

    /// <summary>
    /// Both coordinates must be non-zero, so (0, -1050000) gives false; NaN also gives false,
    /// because any comparison with NaN is false.
    /// </summary>
    public bool IsValidCoords => Math.Abs(AddressCandidate.Location.X) > 0 && Math.Abs(AddressCandidate.Location.Y) > 0;

    private int _scale;
    private AddressCandidate _addressCandidate;
    private List<RadTabItem> _infoResults;
    public event PropertyChangedEventHandler PropertyChanged;

    public int Scale
    {
        get => _scale;
        set
        {
            _scale = value;
            PropertyChanged.Raise(() => Scale);
        }
    }

    public List<string> InfoLayerIds { get; set; }

    public List<RadTabItem> InfoResults
    {
        get => _infoResults;
        set
        {
            _infoResults = value;
            PropertyChanged.Raise(() => InfoResults);
        }
    }

    public List<string> RowDetailInfoLayerIds { get; set; }

    public Dictionary<string, object> RowDetailInfoResult { get; set; }

    public IDictionary<string, object> NisAttributes { get; set; }

    public Color GraphicsColor { get; set; }

    /// <summary>
    /// Alpha is fixed at 20 of 255 and GraphicsColor's own alpha is dropped, so GraphicsColor ARGB
    /// (255,200,0,0) gives (20,200,0,0).
    /// </summary>
    public Brush GraphicsBrush =>
        new SolidColorBrush(Color.FromArgb(20, GraphicsColor.R, GraphicsColor.G, GraphicsColor.B));

    /// <summary>
    /// Uses the same translucent colour as GraphicsBrush, built as its own brush instance.
    /// </summary>
    public Brush GraphicsFillBrush =>
        new SolidColorBrush(Color.FromArgb(20, GraphicsColor.R, GraphicsColor.G, GraphicsColor.B));

    private bool _hovered;

    public bool Hovered
    {
        get => _hovered;
        set
        {
            _hovered = value;
            PropertyChanged.Raise(() => Hovered);
        }
    }

    /// <summary>
    /// RowDetailInfoResult is an auto-property and ResultsString is computed, so this is the only
    /// place their change notifications are raised.
    /// </summary>
    public void Update()
    {
        PropertyChanged.Raise(() => RowDetailInfoResult);
        PropertyChanged.Raise(() => ResultsString);
    }

    /// <summary>
    /// Takes slot 5, then slots 1, 2 and 3, keeping each only when it is not null or whitespace.
    /// For example, {label, "Main St", "Town", null, null, "Pharmacy", null} gives "Pharmacy, Main
    /// St, Town". The Count checks let shorter lists skip the missing slots.
    /// </summary>
    private string GetResultsString()
    {
        var results = new List<string>();

        if (Results != null && Results.Count > 5)
        {
            var title = Results[5];
            if (!string.IsNullOrWhiteSpace(title))
            {
                results.Add(title);
            }
        }

        if (Results != null && Results.Count > 1)
        {
            var street = Results[1];
            if (!string.IsNullOrWhiteSpace(street))
            {
                results.Add(street);
            }
        }

        if (Results != null && Results.Count > 2)
        {
            var town = Results[2];
            if (!string.IsNullOrWhiteSpace(town))
            {
                results.Add(town);
            }
        }

        if (Results != null && Results.Count > 3)
        {
            var district = Results[3];
            if (!string.IsNullOrWhiteSpace(district))
            {
                results.Add(district);
            }
        }

        // A null Results list, or no usable slot, ends here with an empty string.
        if (!results.Any())
        {
            return string.Empty;
        }

        return string.Join(", ", results);
    }
}
