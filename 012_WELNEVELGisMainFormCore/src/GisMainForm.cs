/*
 * Hosts the main application shell: it logs process and system details as soon as it is
 * constructed, hooks the app-domain, task-scheduler and dispatcher unhandled-exception events, and
 * later, through Init, sets up the control manager and the ribbon titles for the chosen
 * application type. The type chosen in Init is kept in a static field, so the parameterless
 * GetAppName can report the current name without an instance. All three exception handlers write
 * to both the regular logger and the separate exceptions logger and, when the general properties
 * ask for it, show the same error message box.
 */
using System.Diagnostics;
using System.Reflection;
using System.Security.Principal;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using TelerikUtils.PredefinedDialogs;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.LogHelpers;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.GisMainFormCore;

public class GisMainForm : IGisMainForm, IDisposable, ISingletonService
{
    private readonly ILogger<GisMainForm> _logger;
    private readonly UnhandledExceptionsLogger _exceptionsLogger;
    private readonly MainUserControl _mainUserControl;
    private readonly ControlManager _controlManager;
    private readonly AppVersion _appVersion;
    private readonly GeneralProperties _properties;
    /// <summary>
    /// Static so the parameterless GetAppName works without an instance; it is shared by every
    /// instance and holds the last value passed to Init, or the enum's default value before any
    /// Init runs.
    /// </summary>
    private static ApplicationType _applicationType;

    public GisMainForm(MainUserControl mainUserControl, ControlManager controlManager,
        AppVersion appVersion, GeneralProperties properties, ILogger<GisMainForm> logger, UnhandledExceptionsLogger exceptionsLogger)
    {
        _mainUserControl = mainUserControl;
        _controlManager = controlManager;
        _appVersion = appVersion;
        _properties = properties;
        _logger = logger;
        _exceptionsLogger = exceptionsLogger;
        // Handlers are attached in the constructor so exceptions are caught from the moment the
        // singleton is built; the dispatcher hooked is the one for the thread running this
        // constructor, so dispatcher exceptions on other threads do not reach this handler.
        AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
        System.Windows.Threading.Dispatcher.CurrentDispatcher.UnhandledException += CurrentDispatcher_UnhandledException;
        // Runs once per construction, so the system snapshot is logged before Init can be called.
        WriteSystemInfo();
    }
    
    public void Init(ApplicationType applicationType)
    {
        // Stored before the control manager is initialised and before the ribbon is set, so the
        // parameterless GetAppName already returns this type's name while Init is still running.
        _applicationType = applicationType;
        // The control manager is given the type before its own Init is called.
        _controlManager.ApplicationType = applicationType;
        _controlManager.Init();
        // Only the main text is used here; the minor text is discarded.
        var (appName, appVersion) = GetAppName(applicationType);
        switch (applicationType)
        {
            // Operator hides both the application button and the title bar, DataViewer hides only
            // the title bar, HermesTrace makes both visible, and Admin or any unlisted value
            // leaves ribbon visibility untouched and only sets the titles.
            case ApplicationType.Operator:
                _mainUserControl.AppRibbon.ApplicationButtonVisibility = System.Windows.Visibility.Collapsed;
                _mainUserControl.AppRibbon.TitleBarVisibility = System.Windows.Visibility.Collapsed;
                _mainUserControl.AppRibbon.Title = appName;
                _mainUserControl.RibbonTitleB.Text = appName;
                break;
            case ApplicationType.DataViewer:
                _mainUserControl.AppRibbon.Title = appName;
                _mainUserControl.AppRibbon.TitleBarVisibility = System.Windows.Visibility.Collapsed;
                _mainUserControl.RibbonTitleB.Text = appName;
                break;
            case ApplicationType.HermesTrace:
                _mainUserControl.AppRibbon.ApplicationButtonVisibility = System.Windows.Visibility.Visible;
                _mainUserControl.AppRibbon.Title = appName;
                _mainUserControl.AppRibbon.TitleBarVisibility = System.Windows.Visibility.Visible;
                _mainUserControl.RibbonTitleB.Text = appName;
                break;
            case ApplicationType.Admin:
            default:
                _mainUserControl.AppRibbon.Title = appName;
                _mainUserControl.RibbonTitleB.Text = appName;
                break;
        }
    }
    
    /// <summary>
    /// Each type maps to a fixed main and minor text; HermesTrace has an empty minor text, and any
    /// value not listed, such as an undefined integer cast to the enum, falls through to the Admin
    /// pair.
    /// </summary>
    public static (string? MainText, string MinorText) GetAppName(ApplicationType applicationType)
    {
        switch (applicationType)
        {
            case ApplicationType.Operator:
                return ("IZS Operátor", "new generation");
            case ApplicationType.DataViewer:
                return ("IZSMapViewer", "new generation");
            case ApplicationType.HermesTrace:
                return ("Hermes Trace", "");
            case ApplicationType.Admin:
            default:
                return ("IZS Admin", "new generation");
        }
    }

    public void ContentRendered()
    {
        // The leading newline and dashes set this entry apart in the log as the point at which
        // this method is called, tagged with the app version.
        _logger.LogInformation("\n------------------------APPLICATION ContentRendered ver.:{0}------------------------", _appVersion.Version);
    }

    public void SetTitle(string text)
    {
        // Sets ApplicationName, not Title, so the text Init placed in Title and RibbonTitleB is
        // left as it is.
        _mainUserControl.AppRibbon.ApplicationName = text;
    }

    public void Dispose()
    {
        // Disposal is delegated to the control manager; nothing else held here is released.
        _controlManager.Dispose();
    }
    
    public string GetProcessorID()
    {
        // Returns the current process ID as a decimal string, which WriteSystemInfo logs under the
        // processor label.
        return Environment.ProcessId.ToString();
    }

    private void WriteSystemInfo()
    {
        _logger.LogInformation("HW[ProcessorID]: " + GetProcessorID());
        _logger.LogInformation("OS[Version]: " + Environment.OSVersion.VersionString);
        _logger.LogInformation("OS[Platform]: " + Environment.OSVersion.Platform);
        _logger.LogInformation("OS[x64]: " + Environment.Is64BitOperatingSystem);
        // The Process object is disposed once its memory figures, all in bytes, have been read.
        using (var process = Process.GetCurrentProcess())
        {
            _logger.LogInformation("Process[x64]: " + Environment.Is64BitProcess);
            _logger.LogInformation("Process[Working set]: " + process.WorkingSet64);
            _logger.LogInformation("Process[Min working set]: " + process.MinWorkingSet);
            _logger.LogInformation("Process[Max working set]: " + process.MaxWorkingSet);
            _logger.LogInformation("Process[Peak working set]: " + process.PeakWorkingSet64);
            _logger.LogInformation("Process[Private memory]: " + process.PrivateMemorySize64);
            _logger.LogInformation("Process[Paged memory]: " + process.PagedSystemMemorySize64);
            _logger.LogInformation("Process[Nonpaged memory]: " + process.NonpagedSystemMemorySize64);
            _logger.LogInformation("Process[Virtual memory]: " + process.VirtualMemorySize64);
        }
        _logger.LogInformation("Assembly[CodeBase]: " + Assembly.GetExecutingAssembly().GetName().CodeBase);
        _logger.LogInformation("Assembly[Version]: " + Assembly.GetExecutingAssembly().GetName().Version);
        _logger.LogInformation("Assembly[Processor Architecture]: " + Assembly.GetExecutingAssembly().GetName().ProcessorArchitecture);
        // Reports whether the current Windows identity is in the built-in Administrators role;
        // with UAC an administrator account running unelevated reports false.
        _logger.LogInformation("User[Admistrator role]: " + new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator));
    }

    private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        // ExceptionObject need not be an Exception; in that case ex is null and only the message
        // text is logged.
        var ex = e.ExceptionObject as Exception;
        _logger.LogError(ex, "UnhandledException");
        _exceptionsLogger.LogError(ex, "UnhandledException");
        // The null-conditional check makes a null properties object suppress the box instead of
        // throwing.
        if (_properties?.ShowErrorMessageBox == true)
        {
            RadWindowHelper.ShowErrorMB("Vice info v exception.log", "Neočekavaná chyba aplikace.");
        }
    }

    private void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
    {
        // Only logs; SetObserved is not called, so the runtime's default policy decides what
        // happens to the exception next.
        _logger.LogError(e.Exception, e.Exception.Message);
        _exceptionsLogger.LogError(e.Exception, e.Exception.Message);
        if (_properties?.ShowErrorMessageBox == true)
        {
            RadWindowHelper.ShowErrorMB("Vice info v exception.log", "Neočekavaná chyba aplikace.");
        }
    }
    
    private void CurrentDispatcher_UnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
    {
        _logger.LogError(e.Exception, e.Exception.Message);
        _exceptionsLogger.LogError(e.Exception, e.Exception.Message);
        // The exception is marked handled, keeping the dispatcher from treating it as fatal, only
        // when its stack trace mentions one of the three namespace prefixes; an exception whose
        // trace contains none of them stays unhandled, and the message box may still appear in
        // both cases.
        if (e.Exception.StackTrace.Contains("WELNEVEL.")
            || e.Exception.StackTrace.Contains("ESRI.")
            || e.Exception.StackTrace.Contains("Telerik."))
        {
            e.Handled = true;
            _exceptionsLogger.LogError("Error was handled");
        }
        if (_properties?.ShowErrorMessageBox == true)
        {
            RadWindowHelper.ShowErrorMB("Vice info v exception.log", "Neočekavaná chyba aplikace.");
        }
    }
    
    /// <summary>
    /// Reads the static type set by the last Init call; before any Init it maps the enum's default
    /// value.
    /// </summary>
    public static (string? MainText, string MinorText) GetAppName()
    {
        return GetAppName(_applicationType);
    }
}
