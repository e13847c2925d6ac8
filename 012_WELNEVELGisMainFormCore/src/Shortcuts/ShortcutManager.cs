/*
 * Keeps the keyboard shortcuts and a sorted help list describing them, and runs a shortcut's
 * action when its keys are pressed in a WPF window. The constructor registers a class-wide
 * PreviewKeyDown handler for Window, so key presses pass through OnWindowKeyDown before they reach
 * focused controls. Each Shortcut and its ShortcutHelp row share an Id, which RemoveShortcut and
 * UpdateShortcutHelp use to find both.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.ScrutorInterfaces;
using Microsoft.Extensions.Logging;

namespace WELNEVEL.GisMainFormCore.Shortcuts
{
	public class ShortcutManager : IShortcutManager, ISingletonService
	{
		/// <summary>
		/// Next Id to hand out. It starts at 0 and grows only when a registration succeeds, so
		/// removed Ids are not handed out again.
		/// </summary>
		private int _shorcutId;
		private readonly ILogger<ShortcutManager> _logger;
		private readonly List<Shortcut> _shortcutCollection;
		private readonly ObservableCollection<ShortcutHelp> _shortcutHelpCollection;

		public CollectionViewSource ShortcutHelpViewSource { get; }

		public ShortcutManager(ILogger<ShortcutManager> logger)
		{
			_logger = logger;
			EventManager.RegisterClassHandler(typeof(Window), Window.PreviewKeyDownEvent, new KeyEventHandler(OnWindowKeyDown));
			_shortcutCollection = new List<Shortcut>();
			_shortcutHelpCollection = new ObservableCollection<ShortcutHelp>();
			ShortcutHelpViewSource = new CollectionViewSource { Source = _shortcutHelpCollection };
			// Help rows are sorted ascending by Index, so helpIndex rather than registration order
			// decides a row's position.
			ShortcutHelpViewSource.SortDescriptions.Add(new System.ComponentModel.SortDescription
			{
				PropertyName = "Index",
				Direction = System.ComponentModel.ListSortDirection.Ascending
			});
		}

		public int RegisterShortcut(Key key, ModifierKeys modifierKey, Action shortcutAction, string helpText, int helpIndex)
		{
			var newShortcut = new Shortcut(key, modifierKey, shortcutAction, helpText, helpIndex, _shorcutId);
			
      // A key and modifier pair that already exists is rejected with an error log and -1, and the
      // counter is not advanced.
      if (ShortcutExist(newShortcut))
      {
        _logger.LogError($"Shorcut {key} + {modifierKey} allready exist");
        return -1;
      }

			_shortcutCollection.Add(newShortcut);
			// Label example: Control with NumPad5 gives "Control + 5", and with no modifier just
			// "5". Top-row D5 keeps the label "D5" because only the NumPad prefix is stripped.
			_shortcutHelpCollection.Add(new ShortcutHelp()
			{
				Help = newShortcut.HelpText,
				Shortcut = (newShortcut.ModifierKey != ModifierKeys.None ? newShortcut.ModifierKey.ToString() : string.Empty) +

					   (newShortcut.ModifierKey != ModifierKeys.None ? " + " : string.Empty) + newShortcut.Key.ToString().Replace("NumPad", string.Empty),
				Index = helpIndex,
				Id = newShortcut.Id
			});

			// Refresh re-applies the Index sort to the view.
			ShortcutHelpViewSource.View.Refresh();
			_shorcutId++;
			return newShortcut.Id;
		}

		public void RemoveShortcut(int id)
		{
			// Both lookups tolerate an unknown Id, so removing the same Id twice, or removing -1,
			// changes nothing.
			var existingShortcut = _shortcutCollection.FirstOrDefault(p => p.Id == id);
			if (existingShortcut != null)
				_shortcutCollection.Remove(existingShortcut);

			var helpText = _shortcutHelpCollection.FirstOrDefault(p => p.Id == id);
			if (helpText != null)
				_shortcutHelpCollection.Remove(helpText);
			ShortcutHelpViewSource.View.Refresh();
		}

		/// <summary>
		/// The text is written to both the Shortcut and its help row, because the help row holds
		/// its own copy of the text.
		/// </summary>
		public void UpdateShortcutHelp(int id, string text)
		{
			var existingShortcut = _shortcutCollection.FirstOrDefault(p => p.Id == id);
			if (existingShortcut != null)
				existingShortcut.HelpText = text;

			var helpText = _shortcutHelpCollection.FirstOrDefault(p => p.Id == id);
			if (helpText != null)
				helpText.Help = text;
			ShortcutHelpViewSource.View.Refresh();
		}

		private bool ShortcutExist(Shortcut newShortcut)
		{
			return _shortcutCollection.Any(shortcut => (shortcut.Key == newShortcut.Key && shortcut.ModifierKey == newShortcut.ModifierKey));
		}

		private void OnWindowKeyDown(object sender, KeyEventArgs e)
		{
			// While Alt is held, WPF reports Key.System and puts the real key in SystemKey.
			var pressedKey = e.Key == Key.System ? e.SystemKey : e.Key;
			// Modifiers must match exactly, so Ctrl+Shift+1 does not fire a Ctrl+1 shortcut, and
			// the first registered match wins. The event is not marked as handled.
			var shortcut = _shortcutCollection.FirstOrDefault(shorctut => GetAllKeys(shorctut.Key).Contains(pressedKey) && Keyboard.Modifiers == shorctut.ModifierKey);
			shortcut?.ShortcutAction.Invoke();
		}

		/// <summary>
		/// Maps a digit to both its top-row key and its numeric-keypad key, so a shortcut
		/// registered on either one fires for both; any other key maps only to itself.
		/// </summary>
		private List<Key> GetAllKeys(Key key)
		{
			switch (key)
			{
				case Key.D0:
				case Key.NumPad0:
					return new List<Key>() { Key.NumPad0, Key.D0 };
				case Key.D1:
				case Key.NumPad1:
					return new List<Key>() { Key.NumPad1, Key.D1 };
				case Key.D2:
				case Key.NumPad2:
					return new List<Key>() { Key.NumPad2, Key.D2 };
				case Key.D3:
				case Key.NumPad3:
					return new List<Key>() { Key.NumPad3, Key.D3 };
				case Key.D4:
				case Key.NumPad4:
					return new List<Key>() { Key.NumPad4, Key.D4 };
				case Key.D5:
				case Key.NumPad5:
					return new List<Key>() { Key.NumPad5, Key.D5 };
				case Key.D6:
				case Key.NumPad6:
					return new List<Key>() { Key.NumPad6, Key.D6 };
				case Key.D7:
				case Key.NumPad7:
					return new List<Key>() { Key.NumPad7, Key.D7 };
				case Key.D8:
				case Key.NumPad8:
					return new List<Key>() { Key.NumPad8, Key.D8 };
				case Key.D9:
				case Key.NumPad9:
					return new List<Key>() { Key.NumPad9, Key.D9 };
				default:
					return new List<Key>() { key };
			}
		}
	}
}
