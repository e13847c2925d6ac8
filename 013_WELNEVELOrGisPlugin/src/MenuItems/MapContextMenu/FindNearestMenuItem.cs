/*
 * Builds the "Najít nejbližší" entry of the map view context menu at index 11. It holds four
 * submenu items in a fixed order: incident, incident from the stack, vehicle and JPO. Each child
 * is kept in a property so other code can attach actions to it.
 */
using Esri.ArcGISRuntime.Geometry;
using System;
using System.Windows;
using System.Windows.Controls;
using WELNEVEL.GisCore.WindowComponents;
using WELNEVEL.GisCore;
using WELNEVEL.OrGISPlugin.MapLines;
using WELNEVEL.OrGISPlugin.Model.OrFeatures;
using WELNEVEL.OrGISPlugin.Model.SAPFeature;

namespace WELNEVEL.OrGISPlugin.MenuItems.MapContextMenu;

public class FindNearestMenuItem : MenuControl
{
    /// <summary>
    /// All four properties are null until GetRegistrationControl runs, and each call replaces them
    /// with new items.
    /// </summary>
    public MenuItem IncidentMenuItem { get; private set; }
    /// <summary>
    /// Unlike the other three, this property has a public setter, and reassigning it does not
    /// change a container that was already built.
    /// </summary>
    public MenuItem IncidentFromStackMenuItem { get; set; }
    public MenuItem VehicleMenuItem { get; private set; }
    public MenuItem JPOMenuItem { get; private set; }

    public override FrameworkElement GetRegistrationControl()
    {
        var incidentItem = new MenuItem() { Header = "Událost" };
        this.IncidentMenuItem = incidentItem;
        
        var incidentFromStackItem = new MenuItem() { Header = "Událost ze zásobníku" };
        this.IncidentFromStackMenuItem = incidentFromStackItem;

        var vehicleItem = new MenuItem() { Header = "Vozidlo" };
        this.VehicleMenuItem = vehicleItem;

        var jpoItem = new MenuItem() { Header = "JPO" };
        this.JPOMenuItem = jpoItem;
        
        // Children are added in this order, which is the order they appear in the submenu.
        var findNearestMenuContainer = new MenuItem() { Header = "Najít nejbližší" };
        findNearestMenuContainer.Items.Add(this.IncidentMenuItem);
        findNearestMenuContainer.Items.Add(this.IncidentFromStackMenuItem);
        findNearestMenuContainer.Items.Add(this.VehicleMenuItem);
        findNearestMenuContainer.Items.Add(this.JPOMenuItem);
        return findNearestMenuContainer;
    }

    public override MenuControlRegistration GetRegistration()
    {
        return new()
        {
            Path = string.Empty,
            MenuType = MenuControlType.MapVieviewContextMenu,
            Index = 11
        };
    }
}
