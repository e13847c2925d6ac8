/*
 * View model for the note map tip control. It keeps the injected service provider and resolves the
 * map plugin from it once imports are satisfied.
 */
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.NoteMapPlugin;

namespace WELNEVEL.TestPlugin.MapTip;

#region using

using System;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

#endregion

/// <summary>
///     The view model for the <see cref="NoteMapTipControl"/>.
/// </summary>
internal class NoteMapTipViewModel(IServiceProvider serviceProvider) : IPartImportsSatisfiedNotification
{
    private readonly IServiceProvider _serviceProvider = serviceProvider;

    private WELNEVEL.GisCore.PluginInterfaces.Map.IMapPlugin _mapPlugin;

    /// <summary>
    /// _mapPlugin stays null until this runs, and GetService returns null when no IMapPlugin is
    /// registered.
    /// </summary>
    public void OnImportsSatisfied()
    {
        // Resolve services.
        _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
    }
}
