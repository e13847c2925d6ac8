/*
 * Static access to a shared logger factory; LoggerFactory must be assigned before either
 * CreateLogger call, or those calls throw.
 */
using Microsoft.Extensions.Logging;

namespace WELNEVEL.GisCore.LogHelpers;

public static class ApplicationLogging
{
    public static ILoggerFactory LoggerFactory { get; set; }

    public static ILogger<T> CreateLogger<T>()
    {
        return LoggerFactory.CreateLogger<T>();
    }

    public static ILogger CreateLogger(string categoryName)
    {
        return LoggerFactory.CreateLogger(categoryName);
    }
}
