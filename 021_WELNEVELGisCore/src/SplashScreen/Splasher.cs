/*
 * Static holder for the current splash window. ShowSplash stores and shows it, and the setters
 * forward text to it. CloseSplash closes and disposes it once the UI thread is idle. The setters
 * expect a splash to be held and throw if none is.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace WELNEVEL.GisCore.SplashScreen;

public static class Splasher
{
    public static SplashWindow Splash { get; private set; }
    public static bool SplashWindowShowed { get; private set; }

    public static void ShowSplash(SplashWindow splash)
    {
        Splash = splash;

        if (Splash != null)
        {
            Splash.WindowStyle = WindowStyle.None;
            Splash.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Splash.ShowInTaskbar = false;
            SplashWindowShowed = true;
            Splash.Show();
        }
    }

    public static void CloseSplash()
    {
        // Queued at ApplicationIdle so pending UI work finishes first; with no splash held this
        // does nothing.
        Splash?.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
        {
            Splash.Close();

            if (Splash is IDisposable splash) splash.Dispose();
            // SplashWindowShowed stays true after closing.
            Splash = null;
        }));
    }

    public static void SetVersion(string appVersion)
    {
        Splash.Version = appVersion;
    }

    public static void SetAppName(string appName, string minorText = "")
    {
        Splash.AppName = appName;
        Splash.MinorText = minorText;
    }
}
