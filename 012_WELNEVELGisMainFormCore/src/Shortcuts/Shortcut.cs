/*
 * Holds one keyboard shortcut: the key and its exact modifier combination, the action to run, and
 * help text with a sort index. Only HelpText can change after construction, and each change raises
 * PropertyChanged so that bound views update.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.GisMainFormCore.Shortcuts
{
	public class Shortcut : INotifyPropertyChanged
	{
		/// <summary>
		/// Assigned by ShortcutManager from its running counter and used to find both the shortcut
		/// and its help row.
		/// </summary>
		public int Id { get; }
		public Key Key { get; }
		public ModifierKeys ModifierKey { get; }
		public Action ShortcutAction { get; }

		private string _helpText;
		public string HelpText {
			get => _helpText;
			set
			{
				_helpText = value;
				PropertyChanged.Raise(() => HelpText);
			} 
		}
		public int HelpIndex { get; }

		public Shortcut(Key key, ModifierKeys modifierKey, Action shortcutAction, string helpText, int helpIndex, int id)
		{
			Id = id;
			Key = key;
			ModifierKey = modifierKey;
			ShortcutAction = shortcutAction;
			HelpText = helpText;
			HelpIndex = helpIndex;
		}

		public event PropertyChangedEventHandler PropertyChanged;
	}
}
