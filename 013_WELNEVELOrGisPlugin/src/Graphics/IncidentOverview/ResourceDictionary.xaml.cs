namespace WELNEVEL.OrGisPlugin.Graphics.IncidentOverview;

public partial class ResourceDictionary
{ }
