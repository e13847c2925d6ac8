using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.AutoNoticePlugin;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.InfoSqlUtils.Model;
using WELNEVEL.GisCore.PluginComponents;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.InfoLayerPlugin;
using Xunit;

namespace IzsAdmin.Tests;

/// <summary>
/// Identify (017), automatic notices (018) and SQL info (031). Their view models, properties and views hold WPF types and
/// 031's SqlInfo a WPF colour, so the SQL lookups (GetSqlInfoAsync, TestSqlInfoAsync) cannot run here; what loads is the
/// join of the parts and the template filling the SQL results rest on.
/// </summary>
public class InfoLayerTests
{
    [Fact]
    public void Scan_registers_identify_and_notice_as_the_singletons_other_parts_fetch()
    {
        var services = new ServiceCollection().ScanCustomized(null);

        // 013 fetches IInfoLayers for position objects and nearest info; 017 hands them on to IAutoNotice. Each interface
        // is served by the class's one singleton; only that class implements it.
        foreach (var type in new[] { typeof(IInfoLayers), typeof(InfoLayerViewModel), typeof(IAutoNotice), typeof(AutoNoticeViewModel),
                     typeof(ISinglePlugin), typeof(InfoLayerPlugin), typeof(AutoNoticePlugin) })
            Assert.Contains(services, s => s.ServiceType == type && s.Lifetime == ServiceLifetime.Singleton);
    }

    [Fact]
    public void Sql_result_template_takes_row_values_by_name_in_any_case_and_keeps_unknown_placeholders()
    {
        var template = new InfoTemplate { DisplayName = "Hydrant", Text = "{name} ({KIND}), {note} {missing}" };
        var row = new Dictionary<string, object> { ["name"] = "H12", ["kind"] = "nadzemní", ["note"] = DBNull.Value };

        Assert.Equal(new[] { "name", "KIND", "note", "missing" }, template.GetAttributes());
        Assert.Equal("H12 (nadzemní),  {missing}", template.GetText(row));
    }
}
