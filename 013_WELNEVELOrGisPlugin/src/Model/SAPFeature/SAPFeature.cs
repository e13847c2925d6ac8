/*
 * A bindable record of one unit report, holding position, identifiers, a time, status flags, speed
 * and direction. Each property has a private backing field, and its setter stores the value and
 * then raises PropertyChanged for that property through the Raise extension, naming the property
 * with a lambda. Setters never compare against the old value, so assigning an equal value still
 * raises. SAPOr is a separate plain code and name pair with an IsUse flag and no notification.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.Geometry;
using WELNEVEL.OrGISPlugin.ViewModels;
using WELNEVEL.OrGISPlugin.Utils;
using System.Net.Http;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using System.ComponentModel.Design;
using System.Net.Sockets;
using System.Windows.Media.Media3D;
using System.Diagnostics.Metrics;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.OrGISPlugin.Model.SAPFeature;
public class SAPFeature : INotifyPropertyChanged
{
    private double _x;
    public double X 
    { 
        get { return _x; }
        set 
        { 
            // X and Y are stored exactly as given, with no coordinate conversion or range check,
            // unlike TrackPoint, which converts its input.
            _x = value; 
            PropertyChanged.Raise(() => X); 
        }
    }

    private double _y;
    public double Y
    { 
        get { return _y; }
        set 
        { 
            _y = value; 
            PropertyChanged.Raise(() => Y); 
        }
    }

    private string _idOr;
    public string IdOr
    {
        get { return _idOr; }
        set
        {
            _idOr = value;
            PropertyChanged.Raise(() => IdOr);
        }
    }

    private string _unitCode;
    public string UnitCode
    {
        get { return _unitCode; }
        set
        {
            _unitCode = value;
            PropertyChanged.Raise(() => UnitCode);
        }
    }

    private string _callSign;
    public string CallSign
    {
        get { return _callSign; }
        set
        {
            _callSign = value;
            PropertyChanged.Raise(() => CallSign);
        }
    }
    private string _rfsi;
	public string RFSI 
	{ 
		get { return _rfsi; }
        set
        {
            _rfsi = value;
            PropertyChanged.Raise(() => RFSI);
        }
	}

	private DateTime _time;
	/// <summary>
	/// Time is kept as passed in; its DateTimeKind is not normalized, so local and UTC values can
	/// both end up here.
	/// </summary>
	public DateTime Time 
	{ 
		get { return _time; }
        set
        {
            _time = value;
            PropertyChanged.Raise(() => Time);
        }
	}

	private bool _panic;
	/// <summary>
	/// Panic, Hooter and Beacon are independent flags, and setting one raises only its own name, so
	/// a view that needs a combined state must listen to all three.
	/// </summary>
	public bool Panic 
	{ 
		get { return _panic; }
        set
        {
            _panic = value;
            PropertyChanged.Raise(() => Panic);
        }
	}

	private bool _hooter;
	public bool Hooter 
	{ 
		get { return _hooter; }
        set
        {
            _hooter = value;
            PropertyChanged.Raise(() => Hooter);
        }
	}

	private bool _beacon;
	public bool Beacon 
	{ 
		get { return _beacon; }
        set
        {
            _beacon = value;
            PropertyChanged.Raise(() => Beacon);
        }
	}

	private int _speed;
	/// <summary>
	/// Speed and Direction accept any int, including negatives; no unit or range is enforced here.
	/// </summary>
	public int Speed 
	{ 
		get { return _speed; }
        set
        {
            _speed = value;
            PropertyChanged.Raise(() => Speed);
        }
	}

	private int _direction;
	public int Direction 
	{ 
		get { return _direction; }
        set
        {
            _direction = value;
            PropertyChanged.Raise(() => Direction);
        }
	}

	private string _idSap;
	public string IdSAP 
	{ 
		get { return _idSap; }
        set
        {
            _idSap = value;
            PropertyChanged.Raise(() => IdSAP);
        }
	}

	private string _specification;
	public string Specification 
	{ 
		get { return _specification; }
        set
        {
            _specification = value;
            PropertyChanged.Raise(() => Specification);
        }
	}

	private string _idInc;
	public string IdInc 
	{ 
		get { return _idInc; }
        set
        {
            _idInc = value;
            PropertyChanged.Raise(() => IdInc);
        }
	}

	private string _or;
	public string Or 
	{ 
		get { return _or; }
        set
        {
            _or = value;
            PropertyChanged.Raise(() => Or);
        }
    }

    private string _typeSap;
    public string TypeSap
    {
        get { return _typeSap; }
        set
        {
            _typeSap = value;
            PropertyChanged.Raise(() => TypeSap);
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;
}

/// <summary>
/// Plain auto-properties: changing Code, Name or IsUse raises no change notification.
/// </summary>
public class SAPOr
{
    public string Code { get; set; }
    public string Name { get; set; }
    public bool IsUse { get; set; }
}
