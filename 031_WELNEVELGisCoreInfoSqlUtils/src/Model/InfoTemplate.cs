/*
 * Fills placeholder text of the form {name} from an attribute map, and lists the placeholder names
 * it contains. Both methods find the names the same way, by splitting the text on '{'.
 */
using System.Collections.Generic;
using System.Linq;
using WELNEVEL.Commons.Extensions.LinqExtensions;

namespace WELNEVEL.GisCore.InfoSqlUtils.Model;

public class InfoTemplate
{
    public string DisplayName { get; set; }
    public string Text { get; set; }

    /// <summary>
    /// Each piece after a '{' that contains a '}' gives a name, taken up to its first '}'. Each
    /// name is looked up as written, then upper-cased, then lower-cased, and a placeholder with no
    /// match stays in the text. Example: Text "Nr {ID}" with the key "id" gives "Nr " followed by
    /// that value. A null Text returns null.
    /// </summary>
    public string GetText(IDictionary<string, object> attributes)
    {
        var currentAttributes = new List<string>();
        Text?.Split('{').ForEach(p =>
        {
            if (p.Contains("}"))
            {
                // BUGFix wenn es {} in Klammen gibt
                currentAttributes.Add(p.Substring(0, p.IndexOf('}')));
            }
        });

        string resultText = Text;
        currentAttributes.ForEach(p =>
        {
            // BUGFix wenn die Attribute nicht gefunden werden!
            if (attributes.ContainsKey(p))
            {
                resultText = resultText?.Replace("{" + p + "}", attributes[p].ToString());
            }
            else if (attributes.ContainsKey(p.ToUpper()))
            {
                resultText = resultText?.Replace("{" + p + "}", attributes[p.ToUpper()].ToString());
            }
            else if (attributes.ContainsKey(p.ToLower()))
            {
                resultText = resultText?.Replace("{" + p + "}", attributes[p.ToLower()].ToString());
            }
        });
        return resultText;
    }

    /// <summary>
    /// Liefert alle in der Vorlage verwendeten Parameter zurück
    /// </summary>
    public List<string> GetAttributes()
    {
        // A null Text gives an empty list, and a name used twice appears twice.
        var currentAttributes = new List<string>();
        Text?.Split('{').ForEach(p =>
        {
            if (p.Contains("}"))
            {
                // BUGFix wenn es {} in Klammen gibt
                currentAttributes.Add(p.Substring(0, p.IndexOf('}')));
            }
        });
        return currentAttributes;
    }
}
