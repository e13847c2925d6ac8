/*
 * Declares the disposable main window, which is initialized for an ApplicationType, told when its
 * content is rendered and can have its title set.
 */
using System;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.GisCore
{
    /// <summary>
    /// Rozhraní pro MainWindow
    /// </summary>
    public interface IGisMainForm : IDisposable
    {
        void Init(ApplicationType applicationType);

        void ContentRendered();

        void SetTitle(string text);
    }
}
