/*
 * Attribute for enum fields and properties that carries a description. Description returns the
 * text given to the constructor through DescriptionAttribute, and NotificationTargetEnum labels
 * its targets with it.
 */
using System.ComponentModel;
using System.Resources;
using System;


namespace WELNEVEL.GisCore.PluginInterfaces
{
  /// <summary>
  /// creates localized description attribute 
  /// used only for <see cref="Enum"/>
  /// </summary>
  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
  public class LocalizeDescriptionAttribute : DescriptionAttribute
  {
    public LocalizeDescriptionAttribute() { }

    public LocalizeDescriptionAttribute(string description)
      : base(description)
    { }
    
    public override string Description
    {
      get { DescriptionValue = DescriptionValue; return base.Description; }
    }
  }
}
