/*
 * Main-window members that DockManager needs: the panel it fills, the layout handler it attaches,
 * and Close for exit.
 */
using System;
using System.Windows.Controls;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WPFAppCommonClasses
{ 
    public interface IMainWindow: ISingletonService
    {
        DockPanel MainDockPanel { get; }
        void LayoutUpdated(object sender, EventArgs e);
        void Close();
    }
}
