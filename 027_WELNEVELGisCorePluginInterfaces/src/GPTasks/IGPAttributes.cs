/*
 * Describes one geoprocessing parameter: its name, display text, allowed choices, default value in
 * object and string form, data type, and required, optional or derived kind.
 */
using System.Collections.Generic;

namespace WELNEVEL.GisCore.PluginInterfaces.GPTasks
{
  public interface IGPAttributes
  {
    string Name { get; set; }
    string DisplayName { get; set; }
    string Description { get; set; }
    List<string> ChoiceList { get; set; }
    object DefaultValue { get; set; }
    string DefaultValueString { get; set; }
    GPDataType DataType { get; set; }
    GPParameterType ParameterType { get; set; }
  }
}
