namespace WELNEVEL.Commons.Utils.ThrottleTimer;

/// <summary>
/// Debounce: each Invoke restarts the wait, and the action runs once, the given time after the last call,
/// on the synchronization context (the UI thread) of whoever created the timer.
/// </summary>
public class ThrottleTimer
{
    private readonly Action _action;
    private readonly int _milliseconds;
    private readonly SynchronizationContext _context;
    private readonly Timer _timer;

    public ThrottleTimer(int milliseconds, Action action)
    {
        _milliseconds = milliseconds;
        _action = action;
        _context = SynchronizationContext.Current;
        _timer = new Timer(_ => Run(), null, Timeout.Infinite, Timeout.Infinite);
    }

    public void Invoke() => _timer.Change(_milliseconds, Timeout.Infinite);

    public void Cancel() => _timer.Change(Timeout.Infinite, Timeout.Infinite);

    private void Run()
    {
        if (_context != null) _context.Post(_ => _action(), null);
        else _action();
    }
}
