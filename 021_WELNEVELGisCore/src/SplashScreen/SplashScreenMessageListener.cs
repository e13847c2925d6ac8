/*
 * Process-wide dependency object holding the splash screen's status text and progress as bindable
 * properties. Each Receive call sets the value and then pumps pending dispatcher messages, so
 * bindings can redraw even while the UI thread is busy.
 */
using System.Windows;

namespace WELNEVEL.GisCore.SplashScreen;

public class SplashScreenMessageListener : DependencyObject
{
    public static readonly DependencyProperty MessageProperty =
        DependencyProperty.Register(
            nameof(Message), typeof(string), typeof(SplashScreenMessageListener), new UIPropertyMetadata(null));

    public static readonly DependencyProperty ProgressProperty =
        DependencyProperty.Register(
            nameof(Progress), typeof(double), typeof(SplashScreenMessageListener), new UIPropertyMetadata(0.0));

    private static SplashScreenMessageListener _instance;

    /// <summary>
    /// Created lazily on first access without locking; as a DependencyObject it belongs to the
    /// thread that first reads Instance.
    /// </summary>
    public static SplashScreenMessageListener Instance => _instance ?? (_instance = new SplashScreenMessageListener());

    public void ReceiveMessage(string message)
    {
        Message = message;
        // Without pumping, the new text would appear only after the caller returns to the message
        // loop.
        DispatcherHelper.DoEvents();
    }

    public void ReceiveProgress(double progress)
    {
        Progress = progress;
        DispatcherHelper.DoEvents();
    }

    public string Message
    {
        get => (string)GetValue(MessageProperty);
        set => SetValue(MessageProperty, value);
    }

    public double Progress
    {
        get => (double)GetValue(ProgressProperty);
        set => SetValue(ProgressProperty, value);
    }
}
