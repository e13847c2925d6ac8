using System.Collections.Generic;

namespace WELNEVEL.GisCore.PluginComponents;

/**
 * Base class for inter-plugin events.<br/><br/>
 * 
 * Plugin events are simple objects based on attribute dictionary (1), but
 * for common communication the object may overload another data via
 * the CustomData property (2). Because of versioning issues it is
 * mandatory to provide full description of event's dictionary
 * format and inner custom data.<br/><br/>
 *
 * Because of (2) the event type should be defined in one plugin owning
 * specific application data and another plugin have to implement listening
 * to this event type to be able to request this specific custom data.
 */
public class PluginEvent
{
    /// <summary>
    /// Throws PluginEventException rather than ArgumentNullException on a null name; Data always
    /// starts as a new empty dictionary.
    /// </summary>
    public PluginEvent(string name)
    {
        if (name == null) throw new PluginEventException("Event name can't be null reference");
        Name = name;
        Data = new Dictionary<string, object>();
    }

    /**
     * Event type name.
     * <p/>
     * Event name should follow this pattern: <code>Package.Class(.TrueSubEventName)</code>
     *
     * Plugin can get this attribute to first distinction of event type.
     *
     * @return event type name as a String
     */
    public string Name { get; private set; }

    /**
     * Custom event data object.
     *
     * This object can be used e.g. to transport any data which don't
     * fit into data dictionary format or it is too cumbersome.
     *
     * Because of (2) the event type should be defined in one plugin owning
     * specific application data and another plugin have to implement listening
     * to this event type to be able to request this specific custom data.
     *
     * Plugin can get this object after analyze of event name.
     *
     * @return custom data object
     */
    public object CustomData { get; set; }

    /**
     * Event data dictionary.
     *
     * Anyone can access to this dictionary and look into or fill in.
     *
     * @return event data dictionary
     */
    public Dictionary<string, object> Data { get; private set; }
}
