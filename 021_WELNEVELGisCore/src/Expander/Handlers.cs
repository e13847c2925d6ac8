/*
 * Callback signatures for window load and size change, each keyed by an integer id.
 */
using System;
using System.Windows;

namespace WELNEVEL.GisCore.Expander
{
    public delegate void WindowLoadedHandler(int id);
    public delegate void WindowSizeChangedHandler(int id, EventArgs e);
}
