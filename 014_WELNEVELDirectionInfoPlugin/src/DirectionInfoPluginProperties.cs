/*
 * Holds the plugin's settings: the list of directions, two change intervals and the notification
 * target. The constructor applies SetDefaultValues, so a new instance starts with an empty
 * direction list, 500 for both intervals and the All target. Only replacing Directions raises
 * PropertyChanged, while the intervals and the target change without notification.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Controls;
using WELNEVEL.DirectionInfoPlugin.Graphics;
using WELNEVEL.DirectionInfoPlugin.Models;
using WELNEVEL.GisCore.CommonProperties;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using Microsoft.Extensions.DependencyInjection;
using System;
using Microsoft.Extensions.Logging;

namespace WELNEVEL.DirectionInfoPlugin
{
    public class DirectionInfoPluginProperties : CommonProperties, INotifyPropertyChanged
    {
        public const int MinChangedInterval = 250;

        private ObservableCollection<Direction> _directions;

        public override event PropertyChangedEventHandler PropertyChanged;

        /// <returns></returns>
        public override IPluginInfo GetPluginInfo()
        {
            // Resolves the plugin itself as the info source. The result is null if no provider was
            // given or the plugin is not registered.
            return ServiceProvider?.GetService<DirectionInfoPlugin>();
        }

        /// <returns></returns>
        public override UserControl GetControl()
        {
            // A new control is built on each call, so two calls never return the same instance.
            return new DirectionInfoPluginPropertiesControl();
        }

        /// <param name="logger"></param>
        /// <param name="serviceProvider"></param>
        public DirectionInfoPluginProperties(ILogger<CommonProperties> logger, IServiceProvider serviceProvider)
            : base(logger, serviceProvider)
        {
            SetDefaultValues();
        }

        public override void SetDefaultValues()
        {
            // Assigns through the property rather than the field, so any existing list is replaced
            // by a fresh empty one.
            Directions = new ObservableCollection<Direction>();
            ExtentChangedInterval = 500;
            MousePositionChangedInterval = 500;
            NotificationTarget = NotificationTargetEnum.All;
        }

        public ObservableCollection<Direction> Directions
        {
            get => _directions;

            set
            {
                _directions = value;
                // The lambda lets Raise take the property name from the expression. Only
                // replacement of the whole list is reported here, not edits inside the collection.
                PropertyChanged.Raise(() => Directions);
            }
        }

        public int ExtentChangedInterval { get; set; }

        public int MousePositionChangedInterval { get; set; }

        public NotificationTargetEnum NotificationTarget { get; set; }
    }
}
