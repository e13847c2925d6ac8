using WELNEVEL.GisCore.InfoSqlUtils.Model;
using Xunit;

namespace IzsAdmin.Tests;

/// <summary>
/// Identify (017), automatic notices (018) and SQL info (031). Their view models, properties and views hold WPF types and
/// 031's SqlInfo a WPF colour, so the SQL lookups (GetSqlInfoAsync, TestSqlInfoAsync) cannot run here; what loads is the
/// template filling the SQL results rest on.
/// </summary>
public class InfoLayerTests
{
    [Fact]
    public void Sql_result_template_takes_row_values_by_name_in_any_case_and_keeps_unknown_placeholders()
    {
        var template = new InfoTemplate { DisplayName = "Hydrant", Text = "{name} ({KIND}), {note} {missing}" };
        var row = new Dictionary<string, object> { ["name"] = "H12", ["kind"] = "nadzemní", ["note"] = DBNull.Value };

        Assert.Equal(new[] { "name", "KIND", "note", "missing" }, template.GetAttributes());
        Assert.Equal("H12 (nadzemní),  {missing}", template.GetText(row));
    }
}
