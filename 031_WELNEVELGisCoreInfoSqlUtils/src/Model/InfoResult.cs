/*
 * Holds one displayable query result: free text, an ArcGIS geometry, string-keyed maps for
 * attributes, templates and phone numbers, a list of attachments, related child results, and
 * display hints such as order number, distance and background colour.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;
using Esri.ArcGISRuntime.Geometry;
using Geometry = Esri.ArcGISRuntime.Geometry.Geometry;

namespace WELNEVEL.GisCore.InfoSqlUtils.Model;
/// <summary>
/// Uses for Displaying the information somewhere
/// </summary>
public class InfoResult
{
    /// <summary>
    /// The three dictionaries and the attachment collection start empty, so callers can add entries
    /// straight away. RelationInfoResults and NearestInfoResult stay null until a caller assigns
    /// them.
    /// </summary>
    public InfoResult()
    {
        Attributes = new Dictionary<string, string>();
        Templates = new Dictionary<string, string>();
        Attachments = new ObservableCollection<Attachment>();
        PhoneNumbers = new Dictionary<string, string>();
    }

    public string Text { get; set; }
    public Geometry Geometry { get; set; }
    public Dictionary<string, string> Attributes { get; private set; }
    public Dictionary<string, string> Templates { get; private set; }

    /// <summary>
    /// Die Telefonnummern aller verwendeten Tabellenspalten
    /// </summary>
    public Dictionary<string, string> PhoneNumbers { get; set; }


    public string HtmlSource { get; set; }
    public int? OrderNumber { get; set; }
    public ObservableCollection<InfoResult> RelationInfoResults { get; set; }
    public ObservableCollection<Attachment> Attachments { get; private set; }
    public double Distance { get; set; }
    public Color BackgroundColor { get; set; }
    public NearestInfoResult NearestInfoResult { get; set; }
}
