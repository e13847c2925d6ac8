/*
 * Implements the import-notification interface but keeps no state. Both the constructor and
 * OnImportsSatisfied are empty, so creating or notifying it does nothing.
 */
using System.Runtime.CompilerServices;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Toolkit.UI.Controls;
using Esri.ArcGISRuntime.UI.Controls;
using Microsoft.Extensions.Logging;
using Telerik.Windows.Controls;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.SecondaryMapPlugin;

public class MapVisualizer : IPartImportsSatisfiedNotification
{
    public MapVisualizer()
    {
    }

    public void OnImportsSatisfied()
    {
    }

}
