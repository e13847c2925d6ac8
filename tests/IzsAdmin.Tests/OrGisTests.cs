using System.ComponentModel;
using Esri.ArcGISRuntime.Geometry;
using GisPublicContracts.Graphic.TermAction;
using WELNEVEL.OrGISPlugin.Model.IkisFeatures;
using WELNEVEL.OrGISPlugin.Utils;
using Xunit;

namespace IzsAdmin.Tests;

/// <summary>
/// 013 OrGis on the paths that load without WPF. The SaP feed (SAPViewModel: a Dispatcher field)
/// and the rest of the plugin's jobs need WPF types, so they are not run here.
/// </summary>
public class OrGisTests
{
    [Fact]
    public void MakeCall_number_loses_every_whitespace_run_before_it_goes_to_the_dispatch()
    {
        Assert.Equal("+420603123456", CallUtils.NormalizeNumber(" +420 603\t123 \n 456 "));
    }

    // A siren's own and shared properties both reach a handler on the notification interface, as a binding attaches.
    [Fact]
    public void Siren_changes_reach_a_handler_on_the_notification_interface()
    {
        var siren = new MapVoxFeature();
        var changed = new List<string>();
        ((INotifyPropertyChanged)siren).PropertyChanged += (_, e) => changed.Add(e.PropertyName);

        siren.Name = "S1";
        siren.Selected = true;

        Assert.Equal(new[] { "Name", "Selected" }, changed);
    }

    // A planned route from WKT, in the order that PlanningRouteViewModel hands it on: each part stays a part, in S-JTSK.
    [Fact]
    public void Planned_route_keeps_its_parts_and_is_tagged_with_sjtsk()
    {
        MapPoint a = new(743000, 1043000), b = new(743100, 1043100), c = new(743200, 1043000);

        var line = (Polyline)new Polyline(new[] { new[] { a, b }, new[] { b, c } }).NormalizeCoords();

        Assert.Equal((2, 5514), (line.Parts.Count, line.SpatialReference?.Wkid));
        Assert.Equal((-1043100.0, -743100.0), (line.Parts[1].StartPoint.X, line.Parts[1].StartPoint.Y));
    }

    // Term actions of type 4 by general type: a burning ban and a firework get their own symbols, others burn.
    [Fact]
    public void Term_action_type_4_tells_bans_and_fireworks_from_burning()
    {
        var started = DateTime.Now.AddHours(-1);

        Assert.Equal(TermActionTypeEnum.BurningBan, TermActionRenderer.GetTermActionType(null, 4, 24));
        Assert.Equal(TermActionTypeEnum.FireworkActive, TermActionRenderer.GetTermActionType(started, 4, 5));
        Assert.Equal(TermActionTypeEnum.FireworkPlan, TermActionRenderer.GetTermActionType(null, 4, 5));
        Assert.Equal(TermActionTypeEnum.BurningActive, TermActionRenderer.GetTermActionType(started, 4, 1));
    }
}
