/*
 * Models a circular map filter whose center and diameter-like Radius drive two derived artefacts
 * kept in sync: an Oracle SDO_WITHIN_DISTANCE text and an Esri circle polygon. Setting Center or
 * Radius rebuilds both; MoveTo only moves the center, so UpdateFilter must follow it to rebuild
 * them. ClearFilter drops the artefacts and tells the MapVisualizer to remove the drawn circle,
 * while Center and Radius stay set. Center must be set before MoveTo is called.
 */
using Esri.ArcGISRuntime.Geometry;
using System.ComponentModel;

using Point = GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;
using Polygon = Esri.ArcGISRuntime.Geometry.Polygon;
using WELNEVEL.Commons.EsriUtils.Geometry;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using WELNEVEL.Commons.Utils.WPF;
using System.Windows.Input;

namespace WELNEVEL.OrGISPlugin.Model;

public class FilterCircle : INotifyPropertyChanged
{
    private bool _isActive;
    private double _scale;
    private Point? _center;
    private MapPoint? _centerMapPoint;
    private int _radius;
    private double _strokeThickness;
    private Polygon? _filterPolygon;
    private string? _oracleFilterExpressionExpr;
    private int _delta;
    private readonly MapVisualizer _mapVisualizer;
    private ICommand? _clearCmd;
    private bool _canUserManipulate;

    public FilterCircle(MapVisualizer mv)
    {
        _mapVisualizer = mv;
    }

    public ICommand ClearCommand
    {
        get
        {
            // Built lazily once; it can execute only while CanUserManipulate is true.
            _clearCmd ??= new RelayCommand(param => ClearFilter(), p => CanUserManipulate);
            return _clearCmd;
        }
    }

    public Cursor Cursor { get => CanUserManipulate ? Cursors.Hand : Cursors.Arrow; }

    public bool IsActive { get => _isActive; set { _isActive = value; PropertyChanged.Raise(() => IsActive); } }
    /// <summary>
    /// Cursor is derived from this flag, so its change is raised here too.
    /// </summary>
    public bool CanUserManipulate { get => _canUserManipulate; set { _canUserManipulate = value; PropertyChanged.Raise(()=> CanUserManipulate); PropertyChanged.Raise(()=> Cursor); } }
    public double Scale { get => _scale; set { _scale = value; PropertyChanged.Raise(() => Scale); } }
    public double StrokeThickness { get => _strokeThickness; set { _strokeThickness = value; PropertyChanged.Raise(() => StrokeThickness); } }
    /// <summary>
    /// The map point swaps and negates the axes: Center X=10, Y=20 gives a map point x=-20, y=-10
    /// in MapSpatialReference.
    /// </summary>
    public Point? Center { get => _center; set { _center = value; if (_center is not null) { _centerMapPoint = new MapPoint(-_center.Y, -_center.X, MapSpatialReference); }; CreateOracleSdoFilterExpression(); CreateFilterPolygon(); PropertyChanged.Raise(() => Center); } }
    /// <summary>
    /// Delta uses integer division: Radius 1000 gives Delta -(500 + 50) = -550, and Radius 999
    /// gives -(499 + 50) = -549.
    /// </summary>
    public int Radius { get => _radius; set { _radius = value; Delta = -(Radius / 2 + 50); CreateOracleSdoFilterExpression(); CreateFilterPolygon(); PropertyChanged.Raise(() => Radius); } }
    public int Delta { get => _delta; set { _delta = value; PropertyChanged.Raise(() => Delta); } }
    public MapPoint? CenterMapPoint { get => _centerMapPoint; private set { _centerMapPoint = value; } }
    public SpatialReference MapSpatialReference { get; set; } = null!;
    public string OracleFilterExpression { get => _oracleFilterExpressionExpr!; }
    public Polygon? FilterPolygon { get => _filterPolygon; }

    public event PropertyChangedEventHandler? PropertyChanged;

    private void CreateOracleSdoFilterExpression()
    {
        if (_center is null) { _oracleFilterExpressionExpr = null; return; }
        // Center coordinates are truncated to int and the distance is Radius / 2, so Radius 1000
        // yields 'distance =500'.
        _oracleFilterExpressionExpr = $" SDO_WITHIN_DISTANCE(SHAPE,MDSYS.SDO_GEOMETRY(2001, NULL, MDSYS.SDO_POINT_TYPE({(int)_center.X},{(int)_center.Y}, NULL) ,NULL, NULL),'distance ={Radius / 2}') = 'TRUE' ";
    }

    private void CreateFilterPolygon()
    {
        if (_center is not null)
        {
            // With no center the previous polygon is kept rather than cleared.
            _filterPolygon = Circle.Create(_centerMapPoint!, Radius / 2, 120);
        }
    }

    /// <summary>
    /// Negating and swapping here undoes the swap in the map point: MoveTo(5, 7) sets Center X=-7,
    /// Y=-5 and CenterMapPoint (5, 7), built without a spatial reference; no property change is
    /// raised.
    /// </summary>
    public void MoveTo(double x, double y)
    {
        _center!.X = -(float)y;
        _center!.Y = -(float)x;
        CenterMapPoint = new MapPoint(-_center.Y, -_center.X);
    }

    public void UpdateFilter()
    {
        CreateOracleSdoFilterExpression();
        CreateFilterPolygon();
    }

    /// <summary>
    /// Center and Radius are kept, so a later UpdateFilter rebuilds the expression and polygon.
    /// </summary>
    public void ClearFilter()
    {
        IsActive = false;
        _oracleFilterExpressionExpr = null;
        _filterPolygon = null;
        _mapVisualizer.RemoveFilterCircle();
    }
}
