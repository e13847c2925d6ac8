namespace WELNEVEL.Commons.Utils.ThrottleTimer;

/// <summary>
/// Debounce: each Invoke restarts the wait, and the action runs once, the given time after the last call,
/// on the dispatcher (the UI thread) of the thread that created the timer; where that thread has none, on the
/// timer's own thread.
/// </summary>
public class ThrottleTimer
{
    private readonly Action _action;
    private readonly int _milliseconds;
    private readonly System.Windows.Threading.Dispatcher _dispatcher;
    private readonly Timer _timer;

    public ThrottleTimer(int milliseconds, Action action)
    {
        _milliseconds = milliseconds;
        _action = action;
        _dispatcher = System.Windows.Threading.Dispatcher.FromThread(Thread.CurrentThread);
        _timer = new Timer(_ => Run(), null, Timeout.Infinite, Timeout.Infinite);
    }

    public void Invoke() => _timer.Change(_milliseconds, Timeout.Infinite);

    public void Cancel() => _timer.Change(Timeout.Infinite, Timeout.Infinite);

    private void Run()
    {
        if (_dispatcher != null) _dispatcher.InvokeAsync(_action);
        else _action();
    }
}
