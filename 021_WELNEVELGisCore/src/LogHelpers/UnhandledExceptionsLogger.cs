/*
 * Singleton ILoggerService that forwards messages, plus an exception for one LogError overload,
 * unchanged to a single logger created once in the constructor. Each method logs at the level it
 * names. No prefix or formatting is added, so the text reaches the logging framework exactly as
 * passed, leaving any context to the caller.
 */
using System;
using Microsoft.Extensions.Logging;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.GisCore.LogHelpers;

public class UnhandledExceptionsLogger : ILoggerService, ISingletonService
{
    private readonly ILogger _logger;

    public UnhandledExceptionsLogger(ILoggerFactory loggerFactory)
    {
        _logger = loggerFactory.CreateLogger(nameof(DiLogger));
    }

    public void LogCritical(string message)
    {
        _logger.LogCritical(message);
    }

    public void LogDebug(string message)
    {
        _logger.LogDebug(message);
    }

    public void LogError(Exception exception, string message)
    {
        _logger.LogError(exception, message);
    }

    public void LogError(string message)
    {
        _logger.LogError(message);
    }

    public void LogInformation(string message)
    {
        _logger.LogInformation(message);
    }

    public void LogTrace(string message)
    {
        _logger.LogTrace(message);
    }

    public void LogWarning(string message)
    {
        _logger.LogWarning(message);
    }
}
