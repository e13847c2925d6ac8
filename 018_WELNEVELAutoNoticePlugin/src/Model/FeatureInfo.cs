/*
 * Holds the notice settings for one feature layer and raises PropertyChanged for the settings the
 * user edits: templates, ID attribute, usage flags, sound, tolerance and count limit. Name, Url
 * and Attributes are plain auto-properties without notification. They are filled once when
 * ConfigViewModel creates the entry from a dropped layer, so a bound view would not refresh if
 * they were changed later. Each notifying setter assigns the field and then raises the event, even
 * when the new value equals the old one.
 */
using System.Collections.Generic;
using System.ComponentModel;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.AutoNoticePlugin.Model;

public class FeatureInfo :INotifyPropertyChanged
{
	private string _descriptionTemplate;
	private string _hyperlinkName;
	private string _hyperlinkTemplate;
	private string _idAttribute;
	private bool   _isUsed;
	private bool   _onlyFire;
	private string _soundPath;
	/// <summary>
	/// A new entry starts with a tolerance of 30.0 and a limit of 3, unless the user edits these
	/// values.
	/// </summary>
	private double _tolerance = 30.0;
	private int    _maxCount = 3;

	public string              DescriptionTemplate
   	{
   		get => _descriptionTemplate;
   		set
   		{
   			_descriptionTemplate = value; PropertyChanged.Raise(() => DescriptionTemplate);
   		}
   	}
	/// <summary>
	/// Initialised to an empty list, so a FeatureInfo built without attributes still gives an empty
	/// list and not null.
	/// </summary>
	public List<string>        Attributes          { get; set; } = new();
	public string              HyperlinkName       { get => _hyperlinkName;       set { _hyperlinkName = value;       PropertyChanged.Raise(() => HyperlinkName);       } }
	public string              HyperlinkTemplate   { get => _hyperlinkTemplate;   set { _hyperlinkTemplate = value;   PropertyChanged.Raise(() => HyperlinkTemplate);   } }
	public string              IDAttribute         { get => _idAttribute;         set { _idAttribute = value;         PropertyChanged.Raise(() => IDAttribute);         } }
	public bool                IsUsed              { get => _isUsed;              set { _isUsed = value;              PropertyChanged.Raise(() => IsUsed);              } }
	public string              Name                { get; set; }
	public bool                OnlyFire            { get => _onlyFire;            set { _onlyFire = value;            PropertyChanged.Raise(() => OnlyFire);            } }
	public string              SoundPath           { get => _soundPath;           set { _soundPath = value;           PropertyChanged.Raise(() => SoundPath);           } }
	public double              Tolerance           { get => _tolerance;           set { _tolerance = value;           PropertyChanged.Raise(() => Tolerance);           } }
	public string              Url                 { get; set; }
	public int                 MaxCount            { get => _maxCount;            set { _maxCount = value;            PropertyChanged.Raise(() => MaxCount);            } }
	public event PropertyChangedEventHandler? PropertyChanged;
}
