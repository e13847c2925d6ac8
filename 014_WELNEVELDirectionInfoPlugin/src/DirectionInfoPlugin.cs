/*
 * Exposes direction information as a GIS plugin by forwarding most calls to a view model taken
 * from the service provider. OnImportsSatisfied resolves the properties, the map plugin and the
 * view model. The host must call it before Initialized or any direction method; until then these
 * fields are null, so forwarded calls do nothing or return null. The info-related members have
 * empty bodies or return null.
 */
using System.Collections.Generic;
using WELNEVEL.DirectionInfoPlugin.Graphics;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.PluginInterfaces.Models;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using Microsoft.Extensions.DependencyInjection;
using System;
using Microsoft.Extensions.Logging;

namespace WELNEVEL.DirectionInfoPlugin
{
    public class DirectionInfoPlugin : SinglePlugin, IDirectionInfo
    {
        public static double TokenExpirationTime = 10.0;
        /// <summary>
        /// Kept from construction so dependencies can be resolved later in OnImportsSatisfied
        /// instead of in the constructor.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;
        private DirectionInfoPluginProperties _properties;
        private IMapPlugin _mapPlugin;
        private DirectionInfoViewModel _viewModel;

        public override string Title => "Směry";

        /// <param name="serviceProvider"></param>
        public DirectionInfoPlugin(IServiceProvider serviceProvider)
            : base()
        {
            _serviceProvider = serviceProvider;
        }

        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
        }

        public override void OnImportsSatisfied()
        {
            // With a null provider all three fields stay null instead of throwing, and GetService
            // also yields null for a type that is not registered.
            _properties = _serviceProvider?.GetService<DirectionInfoPluginProperties>();
            _mapPlugin = _serviceProvider?.GetService<IMapPlugin>();
            _viewModel = _serviceProvider?.GetService<DirectionInfoViewModel>();
        }

        public override void Initialized()
        {
            // Does nothing when OnImportsSatisfied found no view model.
            _viewModel?.Initialized();
        }

        public override void ContentRendered()
        {
        }

        /// <param name="uuid"></param>
        /// <param name="isUse"></param>
        public void SetUsedInfo(string uuid, bool isUse)
        {
        }

        /// <param name="isUse"></param>
        public void EnableAllInfo(bool isUse = true)
        {
        }

        /// <summary>
        /// Always null, so callers must cope with a missing dictionary.
        /// </summary>
        public Dictionary<string, bool> UsedInfos => null;

        /// <param name="uuid"></param>
        /// <param name="isCenterScreen"></param>
        public void SetUsedDictionary(string uuid, bool? isCenterScreen)
        {
            // The nullable flag is passed through unchanged, so null stays distinct from false for
            // the view model.
            _viewModel?.SetUsedDictionary(uuid, isCenterScreen);
        }

        /// <param name="isCenter"></param>
        /// <param name="isCursor"></param>
        public void DisableAllDirections(bool isCenter = true, bool isCursor = true, bool isClosestFacilities = false)
        {
            // A call with no arguments passes true, true and false, since only isClosestFacilities
            // defaults to false.
            _viewModel?.DisableAllDirections(isCenter, isCursor, isClosestFacilities);
        }

        public Dictionary<string, bool?> UsedDirections => _viewModel.GetUsedDirections();

        /// <param name="list"></param>
        public void SetGeocodeReverseMaptip(List<MaptipResult> list)
        {
        }

        /// <param name="uuid"></param>
        /// <returns></returns>
        public string GetDirectionNameByUuid(string uuid)
        {
            // Returns null instead of throwing when no view model was resolved.
            return _viewModel?.GetDirectionNameByUuid(uuid);
        }

        /// <param name="uuid"></param>
        /// <returns></returns>
        public string GetUsedInfoNameByUuid(string uuid)
        {
            return null;
        }
    }
}
