using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.GisCore.PluginInterfaces
{
  /// <summary>
  /// Registered as a singleton service, so every plugin gets the same panels and menu.
  /// </summary>
  public interface IMapContainer : ISingletonService
  {
    /// <summary>
    /// ContextMenu
    /// </summary>
    ContextMenu MapContextMenu { get; }
    /// <summary>
    /// Panels that plugins add their own controls to.
    /// </summary>
    StackPanel LeftBorderPanel { get; }
    StackPanel RightPanel { get; }
    StackPanel TopPanel { get; }
    StackPanel MinimalizeLeftBorderedPanel { get; }
    StackPanel CenterBottomPanel { get; }
    /// <summary>
    /// Element suitable for showing temporallt Symbol editor nad Editable map tips
    /// </summary>
    Grid PopupPanel { get; }
    /// <summary>
    /// Pupup control, where generated symbol editor is shown
    /// </summary>
    Popup Popup { get; }
  }
}
