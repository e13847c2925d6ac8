using System;
using System.Windows.Data;
using System.Windows.Input;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.GisCore.PluginInterfaces
{
  /// <summary>
  /// Singleton shared by all plugins, so registered shortcuts come from every plugin.
  /// </summary>
  public interface IShortcutManager : ISingletonService
  {
    /// <summary>
    /// shortcutHelp viewsource usefull for viewing all shortcuts 
    /// </summary>
    CollectionViewSource ShortcutHelpViewSource { get; }
    /// <summary>
    /// registers shortcut and return its id which can be used for removing  shortcut
    /// </summary>
    /// <param name="shortcutAction"></param>
    /// <param name="key"></param>
    /// <param name="modifierKey"></param>
    /// <param name="helpText"></param>
    /// <param name="helpIndex"></param>
    /// <returns></returns>
    int RegisterShortcut(Key key, ModifierKeys modifierKey, Action shortcutAction, string helpText, int helpIndex = 0);

    /// <summary>
    /// remove id from shortcut
    /// </summary>
    /// <param name="id">id of shortcut</param>
    void RemoveShortcut(int id);

    /// <summary>
    /// udpates shortcut help when need to refresh information in dynamic used shorctut
    /// </summary>
    /// <param name="id">id of shortcut</param>
    /// <param name="text">new help text</param>
    void UpdateShortcutHelp(int id, string text);
  }
}
