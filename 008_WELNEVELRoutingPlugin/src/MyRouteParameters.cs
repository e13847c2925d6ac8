/*
 * Holds route settings (vehicle height, weight and width, impedance attribute, one-way and
 * return-directions flags) as a bindable object. Every setter stores the value and then raises
 * PropertyChanged, even when the new value equals the old one, so bound views refresh on each
 * assignment.
 */
using System.ComponentModel;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.RoutingPlugin
{
  public class MyRouteParameters : INotifyPropertyChanged
  {
    private double _heightVehicle;
    private string _impedanceAttribute;
    private bool _isOneway;
    private bool _returnDirections;
    private string _routeLenght;
    private string _routeTime;
    private double _weightVehicle;
    private double _widthVehicle;

    public double HeightVehicle
    {
      get { return _heightVehicle; }
      set
      {
        _heightVehicle = value;
        // The lambda names the property to report, so renaming the property also renames the
        // notification.
        PropertyChanged.Raise(() => HeightVehicle);
      }
    }

    public string ImpedanceAttribute
    {
      get { return _impedanceAttribute; }
      set
      {
        _impedanceAttribute = value;
        PropertyChanged.Raise(() => ImpedanceAttribute);
      }
    }

    public bool IsOneway
    {
      get { return _isOneway; }
      set
      {
        _isOneway = value;
        PropertyChanged.Raise(() => IsOneway);
      }
    }

    public bool ReturnDirections
    {
      get { return _returnDirections; }
      set
      {
        _returnDirections = value;
        PropertyChanged.Raise(() => ReturnDirections);
      }
    }

    public double WeightVehicle
    {
      get { return _weightVehicle; }
      set
      {
        _weightVehicle = value;
        PropertyChanged.Raise(() => WeightVehicle);
      }
    }

    public double WidthVehicle
    {
      get { return _widthVehicle; }
      set
      {
        _widthVehicle = value;
        PropertyChanged.Raise(() => WidthVehicle);
      }
    }

    /// <summary>
    /// Raise is called on this delegate directly, so setters run whether or not anything has
    /// subscribed.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;
  }
}
