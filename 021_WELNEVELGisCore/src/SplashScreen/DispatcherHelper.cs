using System;
using System.Security.Permissions;
using System.Windows.Threading;

namespace WELNEVEL.GisCore.SplashScreen;

public static class DispatcherHelper
{
    [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
    public static void DoEvents()
    {
        // Create new nested message pump.
        var nestedFrame = new DispatcherFrame();

        // Dispatch a callback to the current message queue, when getting called,
        // this callback will end the nested message loop.
        Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Input,
            new DispatcherOperationCallback(ExitFrames), nestedFrame);

        // pump the nested message loop, the nested message loop will
        // immediately process the messages left inside the message queue.
        try
        {
            // Blocks until ExitFrames runs; a shut-down dispatcher throws
            // InvalidOperationException, which is ignored.
            Dispatcher.PushFrame(nestedFrame);
        }
        catch (InvalidOperationException)
        {
            // NOTE: Dispatcher already shutdown,
        }
    }

    private static object ExitFrames(object frame)
    {
        // Exit the nested message loop.
        ((DispatcherFrame)frame).Continue = false;
        return null;
    }
}
