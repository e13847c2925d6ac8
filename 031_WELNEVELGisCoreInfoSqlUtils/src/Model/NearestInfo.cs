using System.ComponentModel;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.GisCore.InfoSqlUtils.Model;

/// <summary>
/// Informationen für nahen Punkt auf einer Linientabelle
/// </summary>
public class NearestInfo : INotifyPropertyChanged
{
    private bool _isUse;
    private string _keyTemplate;
    private string _valueTemplate;

    /// <summary>
    /// Sollen die nahen Punkte berechnet werden
    /// </summary>
    public bool IsUse
    {
        get { return _isUse; }
        set
        {
            _isUse = value;
            PropertyChanged.Raise(() => IsUse);
        }
    }

    /// <summary>
    /// Die Vorlage für den Schlüssel (Anzeigename des Anschlusspunktes)
    /// </summary>
    public string KeyTemplate
    {
        get { return _keyTemplate; }
        set
        {
            _keyTemplate = value;
            PropertyChanged.Raise(() => KeyTemplate);
        }
    }

    /// <summary>
    /// Die Vorlage für den Wert (Beschreibung des Anschlusspunktes)
    /// </summary>
    public string ValueTemplate
    {
        get { return _valueTemplate; }
        set
        {
            _valueTemplate = value;
            PropertyChanged.Raise(() => ValueTemplate);
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;
}
