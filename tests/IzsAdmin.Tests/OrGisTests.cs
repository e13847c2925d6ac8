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
}
