/*
 * Wraps an async delegate as a WPF command that is disabled while a run is awaited. Execute sets
 * the busy flag and raises CanExecuteChanged so bound controls disable; the finally block clears
 * the flag and raises it again, so a run that throws still re-enables the command.
 */
using System.Windows.Input;

namespace WELNEVEL.Commons.Utils.WPF;

/// <summary>
/// Command that awaits a task; it cannot run again while the previous run is still going.
/// </summary>
public class AsyncRelayCommand : ICommand
{
    private readonly Func<object, Task> _execute;
    private readonly Predicate<object> _canExecute;
    private bool _isExecuting;

    public AsyncRelayCommand(Func<object, Task> execute, Predicate<object> canExecute = null)
    {
        _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        _canExecute = canExecute;
    }

    public event EventHandler CanExecuteChanged;

    public bool CanExecute(object parameter) => !_isExecuting && (_canExecute == null || _canExecute(parameter));

    public async void Execute(object parameter)
    {
        // Covers callers that skip CanExecute, such as a second click that arrives before the
        // control has refreshed.
        if (!CanExecute(parameter)) return;
        _isExecuting = true;
        RaiseCanExecuteChanged();
        try
        {
            await _execute(parameter);
        }
        finally
        {
            _isExecuting = false;
            RaiseCanExecuteChanged();
        }
    }

    public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
}
