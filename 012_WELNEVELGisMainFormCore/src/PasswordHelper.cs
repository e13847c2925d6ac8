/*
 * Lets a view model bind to a PasswordBox through an attached Password property. The property's
 * change callback copies the bound value into the box and hooks the box's PasswordChanged event.
 * That handler writes the typed text back through the same property. A private IsUpdating flag,
 * shared by the two, stops that write-back from setting the box again.
 */
using System.Windows;
using System.Windows.Controls;

namespace WELNEVEL.GisMainFormCore
{
    /// <summary>
    /// Bindable password of a PasswordBox, whose own Password is not a dependency property: the
    /// attached value is written into the box, and each change in the box is written back.
    /// </summary>
    public static class PasswordHelper
    {
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.RegisterAttached("Password",
            typeof(string), typeof(PasswordHelper),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPasswordChanged));

        private static readonly DependencyProperty IsUpdatingProperty =
            DependencyProperty.RegisterAttached("IsUpdating", typeof(bool), typeof(PasswordHelper));

        public static string GetPassword(DependencyObject element) => (string)element.GetValue(PasswordProperty);

        public static void SetPassword(DependencyObject element, string value) => element.SetValue(PasswordProperty, value);

        private static void OnPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not PasswordBox passwordBox)
            {
                return;
            }

            // Unhooking before hooking keeps one handler per box, however often the value changes.
            // The handler is attached only here, once the attached value first changes.
            passwordBox.PasswordChanged -= PasswordBox_PasswordChanged;
            if (!(bool)passwordBox.GetValue(IsUpdatingProperty))
            {
                // While the handler is writing back, the box already holds this text and is left
                // alone. A null value clears the box.
                passwordBox.Password = (string)e.NewValue ?? string.Empty;
            }
            passwordBox.PasswordChanged += PasswordBox_PasswordChanged;
        }

        private static void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var passwordBox = (PasswordBox)sender;
            // SetPassword calls OnPasswordChanged synchronously, so the flag is already set when
            // that callback checks it.
            passwordBox.SetValue(IsUpdatingProperty, true);
            SetPassword(passwordBox, passwordBox.Password);
            passwordBox.SetValue(IsUpdatingProperty, false);
        }
    }
}
