/*
 * Builds the list of static links for the last mouse position and opens a chosen link as a
 * process. OnImportsSatisfied must run first: it resolves the notification manager, the shared
 * InfoLayerModel and the plugin properties. ComputeStaticTemplates reads Model without a null
 * check, so before then it only logs the resulting exception. It converts the point to WGS84,
 * fills a placeholder dictionary, lets each configured template fill its placeholders and writes
 * label/text pairs into Model.StaticTemplateItems. HyperlinkCmd passes the selected text to
 * ExecuteHyperlink, which splits optional arguments off after a '|'.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Esri.ArcGISRuntime.Geometry;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using TelerikUtils.PredefinedDialogs;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.Commons.Utils.WPF;

namespace WELNEVEL.InfoLayerPlugin
{
    public class StaticTemplatesViewModel : IPartImportsSatisfiedNotification, INotifyPropertyChanged
    {
        #region Notification properties

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Private variables

        private readonly ILogger<StaticTemplatesViewModel> _logger;
        private readonly IServiceProvider _serviceProvider;
        private INotificationManager _notificationManager;
        private InfoLayerPluginProperties _properties;

        #endregion

        #region Public properties

        /// <summary>
        /// URL patterns written with the same {#...} placeholders that ComputeStaticTemplates
        /// supplies, exposed as a read-only list reference.
        /// </summary>
        public List<string> DefaultTemplates { get; } = new()
        {
            "http://nahlizenidokn.cuzk.cz/MapaIdentifikace.aspx?&x={#X_ROUND}&y={#Y_ROUND}",
            "http://maps.google.com/maps?q=&layer=c&cbll={#LAT},{#LON}",
            "https://maps.googleapis.com/maps/api/streetview?size=400x400&location={#LAT},{#LON}&fov=90&heading=235&pitch=10"
        };

        /// <summary>
        /// Each read creates a new RelayCommand; it is enabled only when the parameter is a
        /// non-blank string, and it runs ExecuteHyperlink with that string.
        /// </summary>
        public System.Windows.Input.ICommand HyperlinkCmd => new RelayCommand(
            p => ExecuteHyperlink(p as string),
            p => !string.IsNullOrWhiteSpace(p as string));

        public InfoLayerModel Model { get; set; }

        #endregion

        #region Constructors

        public StaticTemplatesViewModel(ILogger<StaticTemplatesViewModel> logger, IServiceProvider serviceProvider)
        {
            _logger = logger;
            _serviceProvider = serviceProvider;
        }

        #endregion

        #region Methods

        /// <summary>
        /// GetRequiredService throws when a registration is missing, so a missing dependency fails
        /// here rather than on first use.
        /// </summary>
        public void OnImportsSatisfied()
        {
            _notificationManager = _serviceProvider.GetRequiredService<INotificationManager>();
            Model = _serviceProvider.GetRequiredService<InfoLayerModel>();
            _properties = _serviceProvider.GetRequiredService<InfoLayerPluginProperties>();
        }

        /// <summary>
        /// Any failure to start is logged and reported to the user, through the notification
        /// manager once it is resolved and through a modal error box before that.
        /// </summary>
        private void ExecuteHyperlink(string value)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(value))
                    return;

                // Vezmi jen část před '|' pokud existuje
                var urlPart = value;
                string arguments = null;
                // For "tool.exe|-a|b" the parts are tool.exe, -a and b; FileName becomes tool.exe
                // and Arguments becomes "-a|b", because the remaining parts are joined back with
                // '|'. A value without '|' is used whole as the file name.
                var parts = value.Split('|');
                if (parts.Length > 1)
                {
                    urlPart = parts[0];
                    arguments = string.Join("|", parts.Skip(1));
                }

                var psi = new ProcessStartInfo
                {
                    FileName = urlPart,
                    UseShellExecute = true
                };
                // With arguments the shell is switched off, so FileName must then name an
                // executable rather than a document or URL.
                if (!string.IsNullOrWhiteSpace(arguments))
                {
                    psi.Arguments = arguments; // pokud je potřeba vlastní handling
                    psi.UseShellExecute = false; // při argumentech hlídat
                }
                Process.Start(psi);
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, "Hyperlink execution failed");
                if (_notificationManager == null)
                    RadWindowHelper.ShowErrorMB("Spuštění odkazu", ex.Message);
                else
                    _notificationManager.AddNotification("Spuštění odkazu", ex.Message, NotificationTypeEnum.Error, NotificationTargetEnum.Combined1);
            }
        }

        /// <summary>
        /// The item list is cleared first, so with no last mouse point it stays empty. An exception
        /// is logged and swallowed, and any items added before it remain.
        /// </summary>
        public void ComputeStaticTemplates()
        {
            try
            {
                Model.StaticTemplateItems.Clear();
                MapPoint mapPoint = Model.LastMouseMapPoint;
                if (mapPoint == null) return;

                // Gather coordinates
                double xMap97 = mapPoint.X; // current map projection (likely S-JTSK 102067)
                double yMap97 = mapPoint.Y;

                // Convert to WGS84
                double[] wgs = CoordinateConverter.Convert(new double[] { xMap97, yMap97 }, CoordinateConverter.EPSGCodes.S_JTSK, CoordinateConverter.EPSGCodes.WGS84);
                // If the converter returns fewer than two values, each missing coordinate falls
                // back to 0 instead of failing.
                double lon = wgs.Length > 0 ? wgs[0] : 0;
                double lat = wgs.Length > 1 ? wgs[1] : 0;

                // Invariant culture keeps '.' as the decimal separator whatever the user's locale.
                // Math.Round rounds halves to even, so x = -742345.67 gives #X_ROUND "-742346" but
                // 12.5 gives "12".
                var dict = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    {"#X", xMap97.ToString(System.Globalization.CultureInfo.InvariantCulture)},
                    {"#Y", yMap97.ToString(System.Globalization.CultureInfo.InvariantCulture)},
                    {"#X_ROUND", Math.Round(xMap97).ToString(System.Globalization.CultureInfo.InvariantCulture)},
                    {"#Y_ROUND", Math.Round(yMap97).ToString(System.Globalization.CultureInfo.InvariantCulture)},
                    {"#LON", lon.ToString(System.Globalization.CultureInfo.InvariantCulture)},
                    {"#LAT", lat.ToString(System.Globalization.CultureInfo.InvariantCulture)},
                };

                if (_properties?.StaticTemplates != null && _properties.StaticTemplates.Any())
                {
                    foreach (var template in _properties.StaticTemplates)
                    {
                        // Each template gets its own copy of the values, and ToDictionary here
                        // uses the default case-sensitive comparer, not the ignore-case one above.
                        // Templates whose text comes out blank are left out.
                        var text = template.GetText(dict.ToDictionary(k => k.Key, v => v.Value));
                        if (!string.IsNullOrWhiteSpace(text))
                        {
                            // When a template has no DisplayName, its raw Text is used as the
                            // label.
                            var displayName = string.IsNullOrWhiteSpace(template.DisplayName) ? template.Text : template.DisplayName;
                            Model.StaticTemplateItems.Add(new KeyValuePair<string, string>(displayName, text));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, "ComputeStaticTemplates error");
            }
        }

        #endregion
    }
}
