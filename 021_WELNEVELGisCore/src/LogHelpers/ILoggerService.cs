/*
 * Singleton logging at levels from trace to critical; one error overload also takes an Exception
 * alongside the message.
 */
using System;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.GisCore.LogHelpers
{
    public interface ILoggerService : ISingletonService
    {
        void LogCritical(string message);

        void LogDebug(string message);
        void LogError(Exception exception, string message);

        void LogError(string message);

        void LogInformation(string message);
        void LogTrace(string message);

        void LogWarning(string message);
    }
}
