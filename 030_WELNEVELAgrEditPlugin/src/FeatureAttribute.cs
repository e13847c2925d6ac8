/*
 * Bindable key/value pair with an editability flag. Each setter notifies even when the value is
 * unchanged, and skips notifying when no handler is attached.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.AgrEditPlugin;

public class FeatureAttribute : INotifyPropertyChanged
{
    private bool _isEditable;
    public bool IsEditable
    {
        get => _isEditable;
        set
        {
            _isEditable = value;
            PropertyChanged?.Raise(() => IsEditable);
        }
    }
    private string _key;
    public string Key
    {
        get => _key;
        set
        {
            _key = value;
            PropertyChanged?.Raise(() => Key);
        }
    }
    /// <summary>
    /// Typed object so one attribute can hold a value of any type.
    /// </summary>
    private object _value;
    public object Value
    {
        get => _value;
        set
        {
            _value = value;
            PropertyChanged?.Raise(() => Value);
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;
}
