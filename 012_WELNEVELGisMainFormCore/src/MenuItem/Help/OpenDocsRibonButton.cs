/*
 * Supplies a large ribbon button for the documentation, with key tip H and a screen tip,
 * registered under SettingsRibbonGroup inside OthersRibbonTab at Index 260.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.GisCore.WindowComponents;

namespace WELNEVEL.GisMainFormCore.MenuItem.Help
{
	/// <summary>
	/// vlastni tlacitko
	/// </summary>
	class OpenDocsRibonButton : MenuControl
	{
		/// <summary>
		/// Only text, image, size, key tip and screen tip are set here; no click behaviour is
		/// attached in this method.
		/// </summary>
		public override FrameworkElement GetRegistrationControl()
		{
			var button = new RadRibbonButton
			{
				Text = "Dokumentace",
				LargeImage = new BitmapImage(new Uri("/WELNEVEL.GisMainFormCore;component/Images/doc-file.png", UriKind.Relative)),
				Size = ButtonSize.Large,
			};
			KeyTipService.SetAccessText(button, "H");
			ScreenTip.SetTitle(button, "Dokumentace");
			ScreenTip.SetDescription(button, "Otevře prohlížeč s dokumentací");

			return button;
		}

		public override MenuControlRegistration GetRegistration() => new()
		{
			Path = "OthersRibbonTab/SettingsRibbonGroup",
			Index = 260,
			MenuType = MenuControlType.Control
		};

	}
}
