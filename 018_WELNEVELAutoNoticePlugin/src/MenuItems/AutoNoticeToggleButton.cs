/*
 * Adds a large toggle button to the ribbon's settings group on the others tab, carrying an icon, a
 * screen tip and a key tip. GetRegistration tells the host where to place the control, and
 * GetRegistrationControl builds a fresh button on each call. The button has no click or command
 * wiring here.
 */
using WELNEVEL.GisCore.WindowComponents;
using Telerik.Windows.Controls;
using System;
using System.Windows.Media.Imaging;
using System.Windows;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WELNEVEL.AutoNoticePlugin.Model;

namespace WELNEVEL.AutoNoticePlugin.MenuItems;

public class AutoNoticeToggleButton : MenuControl
{
	public override MenuControlRegistration GetRegistration()
	{
		return new MenuControlRegistration
		       {
			       Path     = "OthersRibbonTab/SettingsRibbonGroup/",
			       Index    = 99,
			       MenuType = MenuControlType.Ribbon
		       };
	}

	public override FrameworkElement GetRegistrationControl()
	{
		var button  = new RadRibbonToggleButton
		              {
			              Text       = "Automatické upozornění",
			              LargeImage = new BitmapImage(new Uri("/WELNEVEL.InfoLayerPlugin;component/Images/autoNotice.png",
			                                                   UriKind.Relative)),
			              Size = Telerik.Windows.Controls.RibbonView.ButtonSize.Large
		              };

		// The screen tip's title and description use the same text as the button label.
		ScreenTip.SetTitle(button, "Automatické upozornění");
		ScreenTip.SetDescription(button, "Automatické upozornění");
		// Pressing the ribbon key tip sequence "AU" reaches this button.
		Telerik.Windows.Controls.RibbonView.KeyTipService.SetAccessText(button,"AU");

		return button;
	}
}
