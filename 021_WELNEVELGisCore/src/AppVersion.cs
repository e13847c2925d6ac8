/*
 * Singleton holding the application version string, "not set" until assigned.
 */
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.GisCore;

public class AppVersion : ISingletonService
{
    public string Version { get; set; } = "not set";
}
