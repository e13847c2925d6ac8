/*
 * Declares the notification service contract. Its AddNotification overloads take a caption, text
 * and a NotificationTypeEnum severity. All but one also take a NotificationTargetEnum destination,
 * with optional command, colour, image, duration, auto-close and sound settings. The two enums
 * list the severities and the destinations, and many alias names map onto the five real targets.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace WELNEVEL.GisCore.PluginInterfaces
{
  public interface INotificationManager
  {
    void AddNotification(string caption, string text, NotificationTypeEnum type,
      NotificationTargetEnum target, ICommand command, object commandParameter, string colorCode,
      Image image, int duration, bool canAutoClose, string soundPath);

    void AddNotification(string caption, string text, NotificationTypeEnum type,
      NotificationTargetEnum target, ICommand command, object commandParameter);

    void AddNotification(string caption, string text, NotificationTypeEnum type,
      NotificationTargetEnum target, ICommand command, object commandParameter, string colorCode, Image image);

    void AddNotification(string caption, string text, NotificationTypeEnum type,
      NotificationTargetEnum target, ICommand command, object commandParameter, string colorCode, Image image, int duration,
      bool canAutoClose);

    void AddNotification(string caption, string text, NotificationTypeEnum type,
      NotificationTargetEnum target);

    void AddNotification(string caption, string text, NotificationTypeEnum type,
      NotificationTargetEnum target, ICommand command, object commandParameter, string colorCode,
      Image image, int duration);

    /// <summary>
    /// This is the only overload without a target, and its third parameter is the severity.
    /// </summary>
    void AddNotification(string caption, string test, NotificationTypeEnum info);
  }

  /// <summary>
  /// Four severities, each with a display label through EnumDisplayName. Information is an alias
  /// that shares Info's value 0, so the two compare equal.
  /// </summary>
  [System.ComponentModel.TypeConverter(typeof(WELNEVEL.Commons.Extensions.EnumExtensions.EnumTypeConverter))]
  public enum NotificationTypeEnum
  {
    [WELNEVEL.Commons.Extensions.EnumExtensions.EnumDisplayName("Informace")] Info,
    [WELNEVEL.Commons.Extensions.EnumExtensions.EnumDisplayName("Varování")] Warning,
    [WELNEVEL.Commons.Extensions.EnumExtensions.EnumDisplayName("Chyba")] Error,
    [WELNEVEL.Commons.Extensions.EnumExtensions.EnumDisplayName("Žádné")] None,
    Information = Info,
  }

  public enum NotificationTargetEnum
  {
    [LocalizeDescription("Nezobrazovat")] None,
    [LocalizeDescription("Dialogové okno")] MessageBox,
    [LocalizeDescription("Notifikační okno")] DockedWindow,
    /// <summary>
    /// Marked obsolete, so code that names PopupWindow gets warning CS0618; it keeps value 3.
    /// </summary>
    [System.Obsolete("use DesktopAlert")]
    [LocalizeDescription("Vyskakovací okno")] PopupWindow,
    [LocalizeDescription("Vyskakovací okno")] DesktopAlert,

    // Names the parts use for the targets above: None only records the notification in the list.
    Log = None, ApplicationLog = None, SystemLog = None, Console = None,
    /// <summary>
    /// Each alias equals its target's value, so an alias and its target compare equal, and a switch
    /// cannot list both as cases. Enum.ToString on such a value may return any of the names that
    /// share it.
    /// </summary>
    TaskDialog = MessageBox, MessageWindow = MessageBox, Message = MessageBox, PopupModal = MessageBox, User = MessageBox,
    DockWindow = DockedWindow, EastPane = DockedWindow, CurrentInstance = DockedWindow,
#pragma warning disable CS0618
    DesktopSlideWindow = PopupWindow,
#pragma warning restore CS0618
    /// <summary>
    /// At run time Toast, Default, Popup and the names on the following lines cannot be told apart
    /// from DesktopAlert, value 4.
    /// </summary>
    Popup = DesktopAlert, PopupNotification = DesktopAlert, Toast = DesktopAlert, Default = DesktopAlert,
    All = DesktopAlert, Both = DesktopAlert, Combined1 = DesktopAlert, WatchTower = DesktopAlert, Map = DesktopAlert,
    MainThread = DesktopAlert
  }
  
}
