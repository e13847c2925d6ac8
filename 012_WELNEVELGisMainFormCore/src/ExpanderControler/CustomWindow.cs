/*
 * Raises OnMinimized whenever the window's state changes to minimized, before passing the change
 * to RadWindow's own handling.
 */
using System;
using Telerik.Windows.Controls;

namespace WELNEVEL.GisMainFormCore.ExpanderControler
{
	public class CustomWindow : RadWindow
	{
		public event EventHandler OnMinimized;

		protected override void OnWindowStateChanged(EventArgs args)
		{
			if (WindowState == System.Windows.WindowState.Minimized)
			{
				OnMinimized?.Invoke(this, args);
			}
			base.OnWindowStateChanged(args);
		}
	}
}
