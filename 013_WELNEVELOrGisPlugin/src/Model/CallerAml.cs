/*
 * Holds one caller's display data: brush, full name, number, ids and X/Y coordinates. Only IsLast
 * raises PropertyChanged, so bindings see changes to that flag alone and not to the other values.
 */
using System.ComponentModel;
using System.Windows.Media;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.OrGISPlugin.Model;

public class CallerAml : INotifyPropertyChanged
{
    private bool _isLast;

    public SolidColorBrush Brush { get; set; } = null!;
    public string Fullname { get; set; } = null!;
    public long Id { get; set; }
    public long? IncidentId { get; set; }
    public bool IsLast { get => _isLast; set { _isLast = value; PropertyChanged.Raise(() => IsLast); } }
    public string Number { get; set; } = null!;
    public double X { get; set; }
    public double Y { get; set; }
    public int GraphicId { get; set; }

    public event PropertyChangedEventHandler? PropertyChanged;
}
