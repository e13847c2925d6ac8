using WELNEVEL.GisCore;
using WELNEVEL.GisCore.WindowComponents;
using WELNEVEL.GisMainFormCore;
using WPFAppCommonClasses;
using Xunit;

namespace IzsAdmin.Tests;

/// <summary>
/// The main form's logic that loads without WPF: the menu paths ControlManager places controls by,
/// the application name and version label, and the window bounds' string form.
/// </summary>
public class MainFormTests
{
    [Fact]
    public void Menu_paths_are_rooted_or_split_into_their_hosts()
    {
        Assert.True(MenuControl.IsRooted("/"));
        Assert.True(MenuControl.IsRooted(""));
        Assert.False(MenuControl.IsRooted("OthersRibbonTab/"));
        Assert.Equal(new[] { "HomeRibbonTab", "InfoRibbonGroup" }, MenuControl.PathElements("HomeRibbonTab/InfoRibbonGroup/"));
    }

    [Fact]
    public void App_name_and_version_label_follow_the_application_type()
    {
        var name = GisMainForm.GetAppName(ApplicationType.Operator);

        Assert.Equal("IZS Operátor", name.MainText);
        Assert.Equal("new generation", name.MinorText);
        Assert.Equal(("Hermes Trace", ""), GisMainForm.GetAppName(ApplicationType.HermesTrace));
    }

    [Fact]
    public void Window_bounds_round_trip_through_their_string_form()
    {
        var bounds = new WindowBounds(10, 20, 800, 600, true);

        Assert.Equal("10;20;800;600;True", bounds.Serialize());
        Assert.Equal(bounds, WindowBounds.Deserialize(bounds.Serialize()));
    }
}
