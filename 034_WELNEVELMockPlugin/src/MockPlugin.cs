/*
 * Opens a test window from Ctrl+F12 or a ribbon button, and logs how long each map render takes.
 * OnImportsSatisfied resolves the services that the later calls rely on, so it must run before
 * Initialized and CreateMockWindow. The adapter's MapRendering and MapRendered events share the
 * current window's Watch: the first restarts it and the second stops it and logs the elapsed
 * milliseconds. Renders are only timed while a window has been created.
 */
using System;
using System.Windows;
using System.Windows.Input;
using GisPublicContracts.IntegrationInterfaces;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.LogHelpers;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.MockPlugin.MenuItems;
using WELNEVEL.MockPlugin.Windows;

namespace WELNEVEL.MockPlugin
{
  public class MockPlugin : SinglePlugin
  {
    private readonly IServiceProvider _serviceProvider;
    private readonly ILogger<MockPlugin> _logger;
    private readonly DiLogger _diLogger;
    private MockWindow _mockWindow;
    private IControlManager _controlManager;
    private IRCSAdapter _ralriroAdapter;
    private IMapPlugin _mapWindow;
    private IShortcutManager _shortcutManager;

    public MockPlugin(IServiceProvider serviceProvider, ILogger<MockPlugin> logger, DiLogger diLogger)
    {
      _serviceProvider=serviceProvider;
      _logger=logger;
      _diLogger=diLogger;
      // Logs the plugin assembly's identity; the null-conditional leaves an empty name if
      // GetAssembly returns null.
      _diLogger.LogInformation("Assembly: "+System.Reflection.Assembly.GetAssembly(GetType())?.ToString());
    }

    public override string Title => "MockPlugin";
    protected override void Dispose(bool disposing)
    {
    }

    public override void OnImportsSatisfied()
    {
      _controlManager=_serviceProvider.GetService<IControlManager>()!;
      _mapWindow=_serviceProvider.GetService<IMapPlugin>()!;
      _shortcutManager=_serviceProvider.GetService<IShortcutManager>()!;
      _ralriroAdapter=_serviceProvider.GetService<IRCSAdapter>()!;
      // An exception while subscribing is logged, and the shortcut below is still registered.
      try
      {
        _ralriroAdapter.MapRendered+=(p, s) =>
        {
          // Renders that happen before any window is created are neither timed nor logged.
          if(_mockWindow!=null)
          {
            _mockWindow.Watch.Stop();
            _logger.LogInformation($"map rendered, elapsed:{_mockWindow.Watch.ElapsedMilliseconds}");
          }
        };
        _ralriroAdapter.MapRendering+=(p, s) =>
        {
          if(_mockWindow!=null)
          {
            _mockWindow.Watch.Restart();
            _logger.LogInformation("start map rendering");
          }
        };
      }
      catch (Exception e)
      {
        _logger.LogError(e,e.Message);
      }

      _shortcutManager.RegisterShortcut(Key.F12, ModifierKeys.Control,CreateMockWindow, "Testovací okno", 99);
    }

    public override void Initialized()
    {
      try
      {
        // The command is attached only when the menu control is a WPF Button; any other control
        // type is left unchanged.
        if(_controlManager.GetMenuControl(typeof(MockRibbonButton)).Control is System.Windows.Controls.Button button)
        {
          button.Command=new RelayCommand(_ => CreateMockWindow());
        }
      } catch (Exception e)
      {
        _logger.LogError(e,e.Message);
      }
    }

    private void CreateMockWindow()
    {
      // Only one visible window is allowed: a second request while it is shown does nothing, but a
      // hidden window is replaced by a new one.
      if(_mockWindow!=null&&_mockWindow.IsVisible) return;
      _mockWindow=new(_ralriroAdapter)
      {
        Owner=Application.Current.MainWindow
      };
      _mockWindow.Show();
    }

    public override void ContentRendered()
    {
    }
  }
}
