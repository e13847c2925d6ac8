/*
 * Declares docking for plugin windows, plain user controls and the ribbon, plus setting a default
 * layout and saving, loading and checking for a user layout. Visibility can be set per registered
 * IWindow.
 */
using System.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.GisCore
{
    public interface ICoreDockManager
    {
        void RegisterWindow(IWindow pluginWindow, bool isTabbedDocument, CheckBox visibilityToggle = null);

        void RegisterWindow(UserControl control, string title);

        void RegisterRibbon(Control ribbonControl);

        void SetDefaultLayout();

        void SaveUserLayout();

        void LoadUserLayout();

        bool UserLayoutExist { get; }

        void SetWindowVisibility(IWindow pluginWindow, bool visibility);
    }
}
