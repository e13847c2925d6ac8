/*
 * Singleton logger that writes each message at the matching level under its own category, with the
 * calling member's name in brackets in front. The compiler fills the caller argument, so callers
 * pass only the message.
 */
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Logging;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.GisCore.LogHelpers;

public class InterfaceCallsLogger : ISingletonService
{
    private readonly ILogger _logger;

    public InterfaceCallsLogger(ILoggerFactory loggerFactory)
    {
        _logger = loggerFactory.CreateLogger(nameof(InterfaceCallsLogger));
    }

    /// <summary>
    /// Example: LogWarning("timeout") called from a method named Refresh writes "[Refresh]
    /// timeout"; passing caller explicitly replaces the member name.
    /// </summary>
    public void LogCritical(string message, [CallerMemberName] string caller = "")
    {
        _logger.LogCritical($"[{caller}] {message}");
    }

    public void LogDebug(string message, [CallerMemberName] string caller = "")
    {
        _logger.LogDebug($"[{caller}] {message}");
    }

    public void LogError(System.Exception exception, string message, [CallerMemberName] string caller = "")
    {
        // The exception is handed to the logger alongside the prefixed text, not merged into it.
        _logger.LogError(exception, $"[{caller}] {message}");
    }

    public void LogError(string message, [CallerMemberName] string caller = "")
    {
        _logger.LogError($"[{caller}] {message}");
    }

    public void LogInformation(string message, [CallerMemberName] string caller = "")
    {
        _logger.LogInformation($"[{caller}] {message}");
    }

    public void LogTrace(string message, [CallerMemberName] string caller = "")
    {
        _logger.LogTrace($"[{caller}] {message}");
    }

    public void LogWarning(string message, [CallerMemberName] string caller = "")
    {
        _logger.LogWarning($"[{caller}] {message}");
    }
}
