using Microsoft.Extensions.Logging.Abstractions;
using Xunit;
using Microsoft.Extensions.DependencyInjection;
public class ZzTmpProbe9
{
    [Fact] public void Manager() { var m = new WELNEVEL.GisCore.CommonProperties.CommonPropertiesManager(new ServiceCollection().BuildServiceProvider(), NullLogger<WELNEVEL.GisCore.CommonProperties.CommonPropertiesManager>.Instance); var s = m.SaveDisplayedProperties(); m.LoadDisplayedProperties(s); }
}
