/*
 * Registers as singletons every class from the application's dependency assemblies, internal ones
 * included, that is assignable to any of five interfaces. Each such class is registered under its
 * own type and every interface it implements.
 */
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Scrutor;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.GisCore;

public static class ScrutorExtensions
{
    public static IServiceCollection ScanCustomized(this IServiceCollection services, List<Assembly> assemblies)
    {
        // Each AddClasses step filters the same assemblies independently. A class matching more
        // than one interface, such as one that is both ISingletonService and
        // IPartImportsSatisfiedNotification, is therefore registered once per match. When several
        // registrations share a service type, resolving a single instance returns the last one
        // added.
        services.Scan(scan => scan
            .FromApplicationDependencies()
            .AddClasses(classes => classes.AssignableTo<ISingletonService>(), publicOnly: false)
            .AsSelfWithInterfaces()
            .WithSingletonLifetime()
            .AddClasses(classes => classes.AssignableTo<IPartImportsSatisfiedNotification>(), publicOnly: false)
            .AsSelfWithInterfaces()
            .WithSingletonLifetime()
            .AddClasses(classes => classes.AssignableTo<ICommonProperties>(), publicOnly: false)
            .AsSelfWithInterfaces()
            .WithSingletonLifetime()
            .AddClasses(classes => classes.AssignableTo<IMenuControl>(), publicOnly: false)
            .AsSelfWithInterfaces()
            .WithSingletonLifetime()
            .AddClasses(classes => classes.AssignableTo<IPluginWindow>(), publicOnly: false)
            .AsSelfWithInterfaces()
            .WithSingletonLifetime());
        // Returns the same collection so calls can be chained.
        return services;
    }
}
