using System.Collections.ObjectModel;
using System.ComponentModel;
using Esri.ArcGISRuntime.Mapping.Popups;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.InfoLayerPlugin.Models;

/// <summary>
/// The popup of the selected layer as the configuration pane edits it: title, elements and the
/// layer's field names.
/// </summary>
public class PopupTemplate : INotifyPropertyChanged
{
    private string _title;

    public string Title
    {
        get => _title;
        set
        {
            _title = value;
            PropertyChanged.Raise(() => Title);
        }
    }

    public ObservableCollection<Element> Elements { get; } = [];
    public ObservableCollection<string> Attributes { get; } = [];

    public event PropertyChangedEventHandler PropertyChanged;
}

/// <summary>
/// One popup element; which of its properties count depends on Type.
/// </summary>
public class Element : INotifyPropertyChanged
{
    private PopupElementType _type;
    private string _text;

    public PopupElementType Type
    {
        get => _type;
        set
        {
            _type = value;
            PropertyChanged.Raise(() => Type);
        }
    }

    /// <summary>
    /// HTML of a text element; the HTML editor writes it back.
    /// </summary>
    public string Text
    {
        get => _text;
        set
        {
            _text = value;
            PropertyChanged.Raise(() => Text);
        }
    }

    public string Title { get; set; }
    public string Description { get; set; }
    public List<SelectableField> SelectableFields { get; set; }
    public ObservableCollection<FieldInfo> FieldInfos { get; set; } = [];
    public MediaInfo MediaInfo { get; set; } = new();
    public string Expression { get; set; }
    public PopupExpressionReturnType? ReturnType { get; set; } = PopupExpressionReturnType.String;

    public event PropertyChangedEventHandler PropertyChanged;
}

/// <summary>
/// A field of the layer that a fields element can show under its alias.
/// </summary>
public class SelectableField(string name, string alias)
{
    public string Name { get; set; } = name;
    public string Alias { get; set; } = alias;
    public bool IsSelected { get; set; }
    public FieldTooltips FieldTooltip { get; set; }
}

public class FieldInfo
{
    public string FieldName { get; set; }
    public string Label { get; set; }
}

public class MediaInfo
{
    public string Title { get; set; }
    public MediaValue Value { get; set; } = new();
}

public class MediaValue
{
    public string SourceURL { get; set; }
}
