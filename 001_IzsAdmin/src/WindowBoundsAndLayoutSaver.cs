/*
 * Stores the docking layout and main window bounds as strings in application settings and restores
 * them. Both restore methods catch any exception: a failed layout load keeps the current
 * arrangement, and failed bounds leave the window maximized. The save methods write straight to
 * the settings and save them at once.
 */
using IzsAdmin.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls;
using WELNEVEL.Commons.Extensions.StringExtensions;
using WPFAppCommonClasses;

namespace IzsAdmin;

public class WindowBoundsAndLayoutSaver
{
    private readonly DockManager _dockManager;
    private List<RadPane> _allRadPanes;

    public WindowBoundsAndLayoutSaver(DockManager dockManager)
    {
        _dockManager = dockManager;
    }

    public void LoadLayout(string layout)
    {
        try
        {
            // Panes are collected on the first call only, and later calls keep that list.
            if (_allRadPanes == null)
            {
                _allRadPanes = _dockManager.DockManagerUserControl.TelerikRadDocking.ChildrenOfType<RadPane>().ToList();
            }

            // A null, empty or whitespace layout leaves the docking as it is.
            if (!string.IsNullOrWhiteSpace(layout))
            {
                using (var reader = new MemoryStream(layout.GetBytes()))
                {
                    reader.Position = 0;
                    _dockManager.DockManagerUserControl.TelerikRadDocking.LoadLayout(reader);
                }
            } 
        }
        catch (Exception e)
        {
            // nepodarilo se nacist, necham vychozi
        }
    }

    public void RestoreWindowBounds(Window window)
    {
        try
        {
            // Any failure reading or applying the Bounds setting, such as a missing or unreadable
            // value, ends in a maximized window instead.
            WindowBounds bounds = WindowBounds.Deserialize(Settings.Default.Bounds);
            window.Top = bounds.Top;
            window.Left = bounds.Left;
            window.Width = bounds.Width;
            window.Height = bounds.Height;
            window.WindowState = bounds.Maximized ? WindowState.Maximized : WindowState.Normal;
        }
        catch (Exception ex)
        {
            window.WindowState = WindowState.Maximized;
        }
    }

    public void SaveBounds(Window window)
    {
        WindowBounds windowBounds = new WindowBounds(window.Left, window.Top, window.Width, window.Height, window.WindowState == WindowState.Maximized);
        Settings.Default.Bounds = windowBounds.Serialize();
        Settings.Default.Save();
    }

    public void SaveLayout()
    {
        using (var memoryStream = new MemoryStream())
        {
            _dockManager.DockManagerUserControl.TelerikRadDocking.SaveLayout(memoryStream);
            // SaveLayout leaves the stream at its end, so it is rewound before the text is read
            // into UserLayout, the setting OnStartup uses first on the next start.
            memoryStream.Seek(0, SeekOrigin.Begin);
            var layoutSerialized = new StreamReader(memoryStream).ReadToEnd();
            Settings.Default.UserLayout = layoutSerialized;
            Settings.Default.Save();
        }
    }
}
