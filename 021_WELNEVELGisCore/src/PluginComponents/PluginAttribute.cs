using System;

namespace WELNEVEL.GisCore.PluginComponents
{
    /// <summary>
    /// Names a plugin class for people.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class PluginAttribute : Attribute
    {
        public PluginAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
