/*
 * Declares the singleton that knows the running ApplicationType, the active tab and the ribbon's
 * minimized state, looks up a menu control by its Type, and has Init, ContentRendered and Dispose
 * hooks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.GisCore
{
    public interface IControlManager : ISingletonService
    {
        ApplicationType ApplicationType { get; }

        string ActiveTab { get; }

        bool CollapsedRibbonIsMinimized { get; }

        void Init();

        IMenuControl GetMenuControl(Type type);

        void Dispose();

        void ContentRendered();
    }
}
