/*
 * Code-behind for the splash window, which binds to itself to show the app name, minor text, a
 * version line and the current year over an optional background image. The content-rendered
 * handler starts a timer that asks Splasher to close the splash after four seconds. In closable
 * mode the window also shows an arrow cursor, hides the progress bar, reveals the close button and
 * closes on any mouse press.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.GisCore.SplashScreen;

public partial class SplashWindow : INotifyPropertyChanged
{
    /// <summary>
    /// Seconds the splash stays open after its content is first rendered.
    /// </summary>
    private const int ShowDuration = 4;
    private string _appName;
    private string _minorText;

    private string _version;

    /// <summary>
    /// A file URI's image is loaded only if its local path exists as a file, otherwise the background
    /// stays empty; a non-file URI is loaded directly.
    /// </summary>
    public SplashWindow(Uri backgroundImageUri, bool closable)
    {
        InitializeComponent();
        // Bindings resolve against this instance, which is why the setters raise PropertyChanged.
        DataContext = this;

        if (!backgroundImageUri.IsFile || File.Exists(backgroundImageUri.LocalPath))
            BackGroundImage.Source = new BitmapImage(backgroundImageUri);

        if (closable)
        {
            Cursor = Cursors.Arrow;
            ProgressBar.Visibility = Visibility.Collapsed;
            MouseDown += (sender, args) => Close();
            CloseButton.Visibility = Visibility.Visible;
        }
        else
        {
            Cursor = Cursors.Wait;
        }
    }

    public string Version
    {
        get => _version;

        set
        {
            _version = value;
            // Raises for VersionText, not Version, because the displayed text is derived from it;
            // e.g. "2.1" shows as "Verze: 2.1".
            PropertyChanged.Raise(() => VersionText);
        }
    }

    public string VersionText
    {
        get
        {
            if (Version != null) return $"Verze: {Version}";
            // A null version shows nothing rather than an empty label.
            return string.Empty;
        }
    }

    /// <summary>
    /// Evaluated each time a binding reads it.
    /// </summary>
    public int ActualYear => DateTime.Now.Year;

    public string AppName
    {
        get => _appName;

        set
        {
            _appName = value;
            PropertyChanged.Raise(() => AppName);
        }
    }

    public string MinorText
    {
        get => _minorText;

        set
        {
            _minorText = value;
            PropertyChanged.Raise(() => MinorText);
        }
    }

    private void StartCloseTimer()
    {
        var timer = new DispatcherTimer
        {
            Interval = TimeSpan.FromSeconds(ShowDuration)
        };

        timer.Tick += TimerTick;
        timer.Start();
    }

    private void TimerTick(object sender, EventArgs e)
    {
        var senderDispatcherTimer = (DispatcherTimer)sender;
        // Stopping and unhooking makes the timer fire once, so only one close is requested per
        // started timer.
        senderDispatcherTimer.Stop();
        senderDispatcherTimer.Tick -= TimerTick;

        // Closes the window Splasher currently holds, which is this one only if it was shown
        // through ShowSplash.
        Splasher.CloseSplash();
    }

    private void SplashWindow_OnContentRendered(object sender, EventArgs e)
    {
        StartCloseTimer();
    }

    #region PropertyChanged event

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    private void CloseButton_OnClick(object sender, RoutedEventArgs e)
    {
        Close();
    }
}
