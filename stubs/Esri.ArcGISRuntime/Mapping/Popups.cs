// Stand-in for the Esri ArcGIS Maps SDK: popups and their definitions; they keep what they are given, nothing is shown.
using Esri.ArcGISRuntime.Data;

namespace Esri.ArcGISRuntime.Mapping.Popups;

public class Popup(GeoElement geoElement, PopupDefinition popupDefinition)
{
    public GeoElement GeoElement { get; } = geoElement;
    public PopupDefinition PopupDefinition { get; } = popupDefinition;
    /// <summary>
    /// This stub returns the definition's title exactly as written, with no field values filled in.
    /// The SDK's Popup gives the title evaluated against the element's attributes.
    /// </summary>
    public string Title => PopupDefinition?.Title;
}

public class PopupDefinition
{
    public string Title { get; set; }
    public IList<PopupElement> Elements { get; } = new List<PopupElement>();
    public IList<PopupField> Fields { get; } = new List<PopupField>();
}

public class PopupField
{
    public string FieldName { get; set; }
    public string Label { get; set; }
    public string Tooltip { get; set; }
}

public abstract class PopupElement
{
}

public class TextPopupElement(string text) : PopupElement
{
    public string Text { get; set; } = text;
}

public class FieldsPopupElement(IEnumerable<PopupField> fields) : PopupElement
{
    public string Title { get; set; }
    public string Description { get; set; }
    public IList<PopupField> Fields { get; } = fields.ToList();
}

public class MediaPopupElement(IEnumerable<PopupMedia> media) : PopupElement
{
    public string Title { get; set; }
    public string Description { get; set; }
    public IList<PopupMedia> Media { get; } = media.ToList();
}

public class ExpressionPopupElement(PopupExpression popupExpression) : PopupElement
{
    public PopupExpression PopupExpression { get; } = popupExpression;
}

public class PopupExpression
{
    public string Expression { get; set; }
    public PopupExpressionReturnType ReturnType { get; set; }
    public string Title { get; set; }
}

public enum PopupExpressionReturnType { String, Number }

public class PopupMedia
{
    public string Title { get; set; }
    public PopupMediaType Type { get; set; }
    public PopupMediaValue Value { get; set; }
}

public enum PopupMediaType { Image }

public class PopupMediaValue
{
    public string SourceUrl { get; set; }
}
