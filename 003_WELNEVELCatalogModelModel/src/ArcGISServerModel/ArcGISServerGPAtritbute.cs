/*
 * Describes a geoprocessing parameter and has a constructor that copies another instance.
 */
using System.Collections.Generic;
using System.Linq;
using WELNEVEL.GisCore.PluginInterfaces.GPTasks;

namespace WELNEVEL.CatalogModel.Model.ArcGISServerModel;

public class ArcgisServerGPAtritbute : IGPAttributes
{
    public ArcgisServerGPAtritbute(ArcgisServerGPAtritbute arcgisServerGpAtritbute)
    {
        // The source must not be null; the first property read would throw.
        Name = arcgisServerGpAtritbute.Name;
        DisplayName = arcgisServerGpAtritbute.DisplayName;
        Description = arcgisServerGpAtritbute.Description;
        DataType = arcgisServerGpAtritbute.DataType;
        Direction = arcgisServerGpAtritbute.Direction;
        ParameterType = arcgisServerGpAtritbute.ParameterType;
        // Only a string default survives the copy; any other default value becomes null.
        DefaultValue = arcgisServerGpAtritbute.DefaultValue as string;
        // A null or empty choice list leaves the copy's list null; otherwise the copy gets its own
        // new list holding the same strings.
        if (arcgisServerGpAtritbute.ChoiceList != null &&
            arcgisServerGpAtritbute.ChoiceList.Any())
            ChoiceList = new List<string>(arcgisServerGpAtritbute.ChoiceList);
    }

    public ArcgisServerGPAtritbute()
    {
    }

    public string Name { get; set; }
    public string DisplayName { get; set; }
    public string Description { get; set; }
    public object DefaultValue { get; set; }
    public string DefaultValueString { get; set; }
    public GPDataType DataType { get; set; }
    public GPParameterType ParameterType { get; set; }
    public GPDirection Direction { get; set; }
    public List<string> ChoiceList { get; set; }
}
