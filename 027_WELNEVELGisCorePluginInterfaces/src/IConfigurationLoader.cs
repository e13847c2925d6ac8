namespace WELNEVEL.GisCore.PluginInterfaces
{
  /// <summary>
  /// plugin interface which is implemeted by crucial element <see cref="ConfigurationLoader"/> that groups all plugins to single configuration
  /// </summary>
  public interface IConfigurationLoader
  {
    /// <summary>
    /// property for settings acces throught configuration loader plugin
    /// </summary>
    bool PropertiesSaved { get; set; }

    /// <summary>
    /// set actual name configuration on ribbon
    /// </summary>
    void SetRibbonTitle();
    
    /// <summary>
    /// loads empty configuration event when no configuration is available
    /// </summary>
    void LoadEmptyConfiguration();
    
    /// <summary>
    /// gets serialized configuration for saving
    /// </summary>
    /// <returns></returns>
    string GetSerializedConfiguration();
    
    /// <summary>
    /// set xaml configuration to configutarion loader plugin
    /// </summary>
    /// <param name="configuration"></param>
    void SetConfiguration(string configuration);

    /// <summary>
    /// ask user to save configuration
    /// </summary>
    /// <returns></returns>
    bool SaveActualConfiguration();
    
    /// <summary>
    /// saved configuration name and also used for cach of last loaded configuration system information
    /// </summary>
    /// <param name="configurationName"></param>
    void SetSaved(string configurationName);
  }
}
