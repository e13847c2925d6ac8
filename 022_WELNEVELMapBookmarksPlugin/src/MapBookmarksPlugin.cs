/*
 * Connects bookmarks and map contexts to the host through the IMapBookmark members.
 * OnImportsSatisfied resolves the properties, the map plugin and the two view models from the
 * service provider. It must run before Initialized, which starts both view models and would
 * otherwise find null fields. After that, every member works on the context view model's Contexts
 * collection or delegates to a view model. ContextLoaded is raised only through
 * InvokeContextLoaded.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.MapBookmarksPlugin.Graphics;
using WELNEVEL.MapBookmarksPlugin.Model;
using WELNEVEL.MapBookmarksPlugin.Utils;
using WELNEVEL.MapBookmarksPlugin.Windows;

namespace WELNEVEL.MapBookmarksPlugin
{
    public class MapBookmarksPlugin : SinglePlugin, IMapBookmark
    {
        private readonly IServiceProvider _serviceProvider;
        private MapBookmarksPluginProperties _properties;
        private IMapPlugin _mapPlugin;
        private BookmarkViewModel _bookmarkViewModel;
        private ContextViewModel _contextViewModel;

        public MapBookmarksPlugin(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        protected override void Dispose(bool disposing)
        {
        }

        public override void OnImportsSatisfied()
        {
            // The GetService extension returns null for an unregistered type, so a missing
            // registration shows up later as a NullReferenceException in Initialized or in one of
            // the IMapBookmark members.
            _properties = _serviceProvider.GetService<MapBookmarksPluginProperties>();
            _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
            _bookmarkViewModel = _serviceProvider.GetService<BookmarkViewModel>();
            _contextViewModel = _serviceProvider.GetService<ContextViewModel>();
        }

        public override void Initialized()
        {
            _bookmarkViewModel.Initialized();
            _contextViewModel.Initialized();
        }

        public override void ContentRendered()
        {
        }

        public override string Title => "Záložky a kontexty";

        /// <summary>
        /// The visibility the default context stores for the layer or overlay with this id; null
        /// when there is no default context or it does not mention the layer.
        /// </summary>
        public bool? GetVisibilityLayerFromDefault(string id)
        {
            // Every step is null-conditional, so a missing view model, no default context or a
            // null LayerProperties list gives null. If several contexts are marked default, the
            // first one is used, and likewise the first entry with a matching id.
            return _contextViewModel?.Contexts.FirstOrDefault(c => c.IsDefault)?.LayerProperties?
                .FirstOrDefault(lp => lp.Id == id)?.Visibility;
        }

        // The Rewrite* methods set the uuid's switch in every context, so each context applies the
        // same setting for it.
        public void RewriteDirectionToAllContexts(string uuid, bool? isUsed)
        {
            // ??= creates the dictionary for a context that has none. The indexer overwrites an
            // existing entry instead of throwing on a repeated uuid, and a null isUsed is stored
            // as a value rather than removing the key.
            foreach (var context in _contextViewModel.Contexts)
                (context.UsedDirections ??= new())[uuid] = isUsed;
        }

        public void RewriteInfoToAllContexts(string uuid, bool isUsed)
        {
            foreach (var context in _contextViewModel.Contexts)
                (context.UsedInfos ??= new())[uuid] = isUsed;
        }

        public void RewriteSpatialInfoToAllContexts(string uuid, bool isUsed)
        {
            foreach (var context in _contextViewModel.Contexts)
                (context.UsedSpatialInfos ??= new())[uuid] = isUsed;
        }

        public void SetContext(long type, long id)
        {
            _contextViewModel.ApplyContext(type, id);
        }

        public event ContextLoaded ContextLoaded;

        /// <summary>
        /// The bookmark default is awaited first, so the context default is applied only after the
        /// bookmark view model has finished.
        /// </summary>
        public async Task ApplyDefault()
        {
            await _bookmarkViewModel.ApplyDefault();
            _contextViewModel.ApplyDefault();
        }

        public void InvokeContextLoaded(Guid contextId)
        {
            // Raises the event with no arguments; with no subscribers nothing happens.
            ContextLoaded?.Invoke();
        }
    }
}
