/*
 * Shared holder for the currently valid traffic features read by the view model and the map
 * visualizer. The collection is created once in the constructor and then changed in place with
 * Clear and Add. PropertyChanged fires only if the whole collection is replaced.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.JsdiPlugin.DTOs;

namespace WELNEVEL.JsdiPlugin.Model;

public class JsdiModel : IPartImportsSatisfiedNotification, INotifyPropertyChanged
{
    private ObservableCollection<JsdiFeatureDTO> _handledJsdi;
    public ObservableCollection<JsdiFeatureDTO> HandledJsdi
    {
        get => _handledJsdi;
        set
        {
            _handledJsdi = value;
            PropertyChanged.Raise(() => HandledJsdi);
        }
    }

    public JsdiModel()
    {
        _handledJsdi = new ObservableCollection<JsdiFeatureDTO>();
    } //ctor

    public void OnImportsSatisfied()
    {
    }

    public event PropertyChangedEventHandler PropertyChanged;
}
