/*
 * Holds one map point read from a database layer, together with its marker styling and the texts
 * for its map tip and label. The constructor passes the raw coordinates through
 * CoordinateNormalizer.ConvertToSjtsk and keeps only the converted pair. SetMapTipText and
 * SetLabelText fill a template from an attribute dictionary and store the result in MaptipResult
 * or LabelResult. These two are the only properties that raise PropertyChanged.
 */
using Esri.ArcGISRuntime.Symbology;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using WELNEVEL.Commons.Extensions;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.PluginInterfaces;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SQLDBType = WELNEVEL.GisCore.PluginInterfaces.SQLLayer.SQLDBType;
using EPSGCodes = WELNEVEL.GisCore.PluginInterfaces.SQLLayer.EPSGCodes;


namespace WELNEVEL.LayersManagerPlugin.DBLayers.Model;

public class DbObject : INotifyPropertyChanged
{  
    /// <summary>
    /// Styling defaults: border 2, size 10, and symbol and label offsets of 5 each; both brushes
    /// start as null.
    /// </summary>
    private int _borderSize = 2;
    private int _size = 10;
    private Brush _borderColor;
    private Brush _fillColor;
    private double _offsetX = 5;
    private double _offsetY = 5;
    private double _labelOffsetX = 5;
    private double _labelOffsetY = 5;
    private SimpleMarkerSymbolStyle _symbolType;
    private string _maptipResult;
    private string _labelResult;

    /// <summary>
    /// The conversion happens once, here; X and Y have private setters, so the stored point cannot
    /// change afterwards.
    /// </summary>
    public DbObject(double aX, double aY, EPSGCodes epsg)
    {
        double x;
        double y;
        CoordinateNormalizer.ConvertToSjtsk(aX, aY, out x, out y);
        X = x;
        Y = y;
    }

    public double X { get; private set; }
    public double Y { get; private set; }
    public double Angle { get; set; }
    public string SymbolValue { get; set; }

    public SimpleMarkerSymbolStyle SymbolType
    {
        get { return _symbolType; }
        set { _symbolType = value; }
    }

    public int Size
    {
        get { return _size; }
        set { _size = value; }
    }

    public int BorderSize
    {
        get { return _borderSize; }
        set { _borderSize = value; }
    }
    public Brush FillColor
    {
        get { return _fillColor; }
        set { _fillColor = value; }
    }
    public Brush BorderColor
    {
        get { return _borderColor; }
        set { _borderColor = value; }
    }
    public double OffsetX
    {
        get { return _offsetX; }
        set { _offsetX = value; }
    }
    public double OffsetY
    {
        get { return _offsetY; }
        set { _offsetY = value; }
    }
    public double LabelOffsetX
    {
        get { return _labelOffsetX; }
        set { _labelOffsetX = value; }
    }
    public double LabelOffsetY
    {
        get { return _labelOffsetY; }
        set { _labelOffsetY = value; }
    }
    public BitmapImage ImageSource { get; set; }
    /// <summary>
    /// The setter raises PropertyChanged on every assignment, even when the text is unchanged.
    /// </summary>
    public string MaptipResult
    {
        get { return _maptipResult; }
        set 
        { 
            _maptipResult = value;
            PropertyChanged.Raise(() => MaptipResult);
            
        }
    }

    public string LabelResult
    {
        get { return _labelResult; }
        set 
        { 
            _labelResult = value;
            PropertyChanged.Raise(() => LabelResult);
        }
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// A null template returns early and leaves MaptipResult as it was. Both {#NL} and {#nl} become
    /// CRLF before any attribute is applied, and other casings stay as written. Each attribute then
    /// replaces every {Key}; a null value removes the placeholder, and a placeholder with no
    /// matching key stays literal. Example: "Id: {ID}{#NL}{NAME}" with ID=7, NAME="Well" gives "Id:
    /// 7", CRLF, "Well".
    /// </summary>
    public void SetMapTipText(string template, Dictionary<string, string?> attributes)
    {
        if (template == null)
        {
            return;
        }
        string resultText = template;
        resultText = resultText.Replace("{#NL}", "\r\n");
        resultText =resultText.Replace("{#nl}", "\r\n");
        attributes.ForEach(p => { resultText = resultText.Replace("{" + p.Key + "}", p.Value); });
        MaptipResult = resultText;
    }
    /// <summary>
    /// Same steps as SetMapTipText, writing the result to LabelResult instead.
    /// </summary>
    public void SetLabelText(string template, Dictionary<string, string?> attributes)
    {
       if (template == null)
       {
          return;
       }
       string resultText = template;
       resultText = resultText.Replace("{#NL}", "\r\n");
       resultText = resultText.Replace("{#nl}", "\r\n");
       attributes.ForEach(p => { resultText = resultText.Replace("{" + p.Key + "}", p.Value); });
       LabelResult = resultText;
    }

}
