// Stand-in for Telerik UI for WPF: the masked text input, a TextBox whose Value follows its text; a paste goes to HandlePaste.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Telerik.Windows.Controls;

/// <summary>
/// A TextBox whose Value mirrors its Text both ways; Mask is only stored, unlike Telerik's control,
/// which applies it.
/// </summary>
public class RadMaskedTextInput : TextBox
{
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(string), typeof(RadMaskedTextInput),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((TextBox)d).Text = (string)e.NewValue));

    public static readonly DependencyProperty MaskProperty = DependencyProperty.Register(nameof(Mask), typeof(string), typeof(RadMaskedTextInput));

    public RadMaskedTextInput()
    {
        CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, (_, _) => HandlePaste()));
        TextChanged += (_, _) => { if (Value != Text) Value = Text; };
    }

    public string Value { get => (string)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }

    public string Mask { get => (string)GetValue(MaskProperty); set => SetValue(MaskProperty, value); }

    protected virtual void HandlePaste() => Paste();
}
