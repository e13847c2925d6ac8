/*
 * Supplies a large ribbon toggle button for the keyboard-shortcut help, with key tip H and a
 * screen tip, registered in the same group as the documentation button at Index 250.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.GisMainFormCore.MenuItem.Help
{
	class ShowHelpRibonButton : MenuControl
	{
		public override FrameworkElement GetRegistrationControl()
		{
			// A toggle button keeps a checked state, unlike a plain button; nothing in this method
			// reacts to that state.
			var button = new RadRibbonToggleButton()
			{
				Text = "Klávesové zkratky",
				LargeImage = new BitmapImage(new Uri("/WELNEVEL.GisMainFormCore;component/Images/Help.png", UriKind.Relative)),
				Size = ButtonSize.Large,
			};
			KeyTipService.SetAccessText(button, "H");
			ScreenTip.SetTitle(button, "Nápověda");
			ScreenTip.SetDescription(button, "Zobrazí nápovědu pro klavesové zkratky");

			return button;
		}

		public override MenuControlRegistration GetRegistration() => new()
		{
			Path = "OthersRibbonTab/SettingsRibbonGroup",
			Index = 250,
			MenuType = MenuControlType.Control
		};
	}
}
