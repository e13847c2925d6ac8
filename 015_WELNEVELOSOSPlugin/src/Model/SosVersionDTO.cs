/*
 * Holds one version record: incident id, creation date, optional description, update-date strings,
 * and OsosDateTime entries that pair an original string, a displayed string and an optional parsed
 * date.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;


namespace WELNEVEL.OSOSPlugin.Model;
public class SosVersionDTO: INotifyPropertyChanged

{
    public string IncidentId { get; set; }

    public string CreationDate { get; set; }

    public string? Description { get; set; }

    public List<string> DateUpdates { get; set; }
    public List<OsosDateTime> DateTimes { get; set; }

    /// <summary>
    /// The auto-properties raise nothing when set, so callers assign values first and then call
    /// this to notify bindings of all five properties.
    /// </summary>
    public void PropertyChangedAll()
    {
        PropertyChanged.Raise(()=>IncidentId);
        PropertyChanged.Raise(()=>CreationDate);
        PropertyChanged.Raise(()=>Description);
        PropertyChanged.Raise(()=>DateUpdates);
        PropertyChanged.Raise(()=>DateTimes);
    }

    public event PropertyChangedEventHandler? PropertyChanged;
}

public class OsosDateTime
{
    public string? Original { get; set; }
    public string? Displayed { get; set; }
    public DateTime? DateTime { get; set; }
}
