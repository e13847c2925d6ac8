using System;

namespace WELNEVEL.GisCore.PluginComponents;

/// <summary>
/// Keeps the offending event privately; no member exposes it.
/// </summary>
public class PluginEventException : Exception
{
    private readonly PluginEvent _pluginEvent;

    /**
     * Default empty constructor
     */
    public PluginEventException()
    {
    }

    /**
     * Constructor with message
     *
     * @param message message
     */
    public PluginEventException(string message) : base(message)
    {
    }

    /**
     * Constructor with message and event instance
     *
     * @param message message
     * @param e       event instance which cause exception
     */
    public PluginEventException(string message, PluginEvent e) : this(message)
    {
        // Stored after the chained constructor has set the message.
        _pluginEvent = e;
    }

    /**
     * Constructor with message, event instance and cause exception
     *
     * @param message message
     * @param e       event instance which cause exception
     * @param ex      cause exception
     */
    public PluginEventException(string message, PluginEvent e, Exception ex)
        : base(message, ex)
    {
        _pluginEvent = e;
    }
}
