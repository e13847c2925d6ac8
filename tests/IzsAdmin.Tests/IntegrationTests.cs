/*
 * Checks the RALRIRO DTOs through SerializeUtils' XML round trip and its number and type parsing.
 * It also drives the generated GisCfg and GisData WCF clients over BasicHttpBinding against
 * SoapLoopbackService. That service's callback receives the SOAP action and the request, and
 * returns a body fragment with a flag that, when true as in the fault test, sends it back as a
 * fault. The tests share only the constants and helpers. Each builds its own service and a client
 * addressed at its Url, then checks both the parsed results and service.Actions, the actions the
 * service received in call order.
 */
using System.ServiceModel;
using System.Xml;
using System.Xml.Serialization;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using GisPublicContracts.IntegrationDTOs.GisCfgDTO;
using GisPublicContracts.IntegrationDTOs.IncidentDTO;
using GisPublicContracts.IntegrationDTOs.RalriroGisCfgService;
using GisPublicContracts.IntegrationDTOs.RalriroGisDataService;
using GisPublicContracts.IntegrationDTOs.VehicleDTO;
using GisPublicContracts.IntegrationDTOs.Vyjimka;
using RalriroSoapService;
using WELNEVEL.RALRIROIntegrationPlugin.NamedPipes;
using Xunit;

namespace IzsAdmin.Tests;

/// <summary>
/// The RALRIRO integration: DTOs as the pipe serializes them, and the GisCfg and GisData SOAP
/// clients against a loopback service.
/// </summary>
public class IntegrationTests
{
    /// <summary>
    /// The response wrappers must be in these namespaces for the generated clients to find their
    /// content. DataNs is also the prefix of the GisData SOAP actions, as the last assertion shows.
    /// </summary>
    const string CfgNs = "http://www.contracts.example/WSDL/RalriroGisCfg.wsdl";
    const string CfgDtoNs = "http://www.gisdispatch.example/XSD/Gis/GisCfgDTO.xsd";
    const string DataNs = "http://www.gis-dispatch.example/WSDL/RalriroGisData.wsdl";

    static EndpointAddress At(SoapLoopbackService service) => new(service.Url);

    /// <summary>
    /// One configuration entry: the wrapper is unqualified and its fields are in CfgDtoNs. The
    /// configuration is escaped as &amp;lt;cfg/&amp;gt;, so the client reads it back as the text
    /// "&lt;cfg/&gt;".
    /// </summary>
    static string Cfg(long id, string name) =>
        $"<gisCfgResponse xmlns:c=\"{CfgDtoNs}\"><c:Id>{id}</c:Id><c:Name>{name}</c:Name><c:Configuration>&lt;cfg/&gt;</c:Configuration></gisCfgResponse>";

    // A list item as the service writes it: the DTO under the part's unqualified item name.
    static string Item<T>(T value, string name)
    {
        // Without the XML declaration the fragment can be concatenated inside a response body; a
        // declaration in the middle of a document would make it invalid XML.
        var settings = new XmlWriterSettings { OmitXmlDeclaration = true };
        using var text = new StringWriter();
        using (var writer = XmlWriter.Create(text, settings))
            new XmlSerializer(typeof(T), new XmlRootAttribute(name) { Namespace = "" }).Serialize(writer, value);
        return text.ToString();
    }

    [Fact]
    public void Pipe_xml_keeps_the_subtype_tag_the_receiver_dispatches_on_and_round_trips()
    {
        // IncidentIdSpecified must be true. With XmlSerializer's Specified convention, IncidentId
        // would otherwise not be written and would come back as 0 instead of 5.
        var vehicle = new VehicleHZS
        {
            Id = 101, CallSign = "CAS 20", StateName = "Na cestě", TypeId = 3, IncidentId = 5, IncidentIdSpecified = true,
            Geometry = new Point { X = -740000.5f, Y = -1050000.25f, EPSG = 5514 }
        };
        var incident = new IncidentZZS { Id = 1001, Address = "Lucní 1", StateName = "Otevřená", Geometry = new Point { X = 14.4f, Y = 50.1f, EPSG = 4326 } };

        var vehicleXml = SerializeUtils.ToXml(vehicle);
        var incidentXml = SerializeUtils.ToXml(incident);

        // The root element is named after the concrete type (VehicleHZS or IncidentZZS), not the
        // base Vehicle or Incident.
        Assert.Contains("<VehicleHZS", vehicleXml);
        Assert.Contains("<IncidentZZS", incidentXml);
        var vehicleBack = SerializeUtils.FromXml<VehicleHZS>(vehicleXml);
        Assert.Equal((101L, "CAS 20", "Na cestě", 3L, 5L), (vehicleBack.Id, vehicleBack.CallSign, vehicleBack.StateName, vehicleBack.TypeId, vehicleBack.IncidentId));
        // The geometry survives the round trip as its Point subtype, with float coordinates and
        // the EPSG code unchanged.
        var point = Assert.IsType<Point>(vehicleBack.Geometry);
        Assert.Equal((-740000.5f, -1050000.25f, 5514), (point.X, point.Y, point.EPSG));
        var incidentBack = SerializeUtils.FromXml<IncidentZZS>(incidentXml);
        Assert.Equal((1001L, "Lucní 1", "Otevřená"), (incidentBack.Id, incidentBack.Address, incidentBack.StateName));
        Assert.Equal(50.1f, ((Point)incidentBack.Geometry).Y);
    }

    [Fact]
    public void Pipe_numbers_read_with_comma_or_point_and_types_by_full_name()
    {
        // Both decimal separators parse: "1,5" gives 1.5 and "-2.25" gives -2.25. An empty string
        // gives null for the nullable form.
        Assert.Equal(1.5, SerializeUtils.ToDouble("1,5"));
        Assert.Equal(-2.25, SerializeUtils.ToDouble("-2.25"));
        Assert.Null(SerializeUtils.ToNullableDouble(""));
        Assert.Equal(typeof(Incident), SerializeUtils.ToType(typeof(Incident).FullName));
        // An unknown type name throws TypeLoadException rather than returning null.
        Assert.Throws<TypeLoadException>(() => SerializeUtils.ToType("No.Such.Type"));
    }

    [Fact]
    public async Task GisCfg_client_lists_saves_gets_and_deletes()
    {
        // Captures the request envelope of the update, so the test can check that the name "Nová"
        // was sent.
        string saved = null;
        using var service = new SoapLoopbackService((action, request) =>
        {
            // Switches on the last segment of the action, e.g. ".../updateGisCfg" gives
            // "updateGisCfg". Any other action, here only deleteGisCfg, gets the empty delete
            // response.
            switch (action.Substring(action.LastIndexOf('/') + 1))
            {
                case "getListGisCfg":
                    return ($"<r:getListGisCfgResponse xmlns:r=\"{CfgNs}\">{Cfg(1, "Praha")}{Cfg(2, "Brno")}</r:getListGisCfgResponse>", false);
                case "updateGisCfg":
                    saved = request;
                    // The answer carries id 7 although the request had no id, so the test checks
                    // the id returned by the service, not one the client made up.
                    return ($"<r:updateGisCfgResponse xmlns:r=\"{CfgNs}\">{Cfg(7, "Nová")}</r:updateGisCfgResponse>", false);
                case "getGisCfg":
                    return ($"<r:getGisCfgResponse xmlns:r=\"{CfgNs}\">{Cfg(7, "Nová")}</r:getGisCfgResponse>", false);
                default:
                    return ($"<r:deleteGisCfgResponse xmlns:r=\"{CfgNs}\" />", false);
            }
        });
        var client = new RalriroGisCfgPortClient(new BasicHttpBinding(), At(service));

        var list = (await client.GetListGisCfgAsync()).GisCfgResponse;
        var stored = (await client.UpdateGisCfgAsync(new GisCfg { Name = "Nová", Configuration = "<cfg/>" })).GisCfgResponse;
        var read = (await client.GetGisCfgAsync(7)).GisCfgResponse;
        await client.DeleteGisCfgAsync(7);

        Assert.Equal(new[] { (1L, "Praha"), (2L, "Brno") }, list.Select(c => (c.Id, c.Name)));
        Assert.Equal("<cfg/>", list[0].Configuration);
        Assert.Contains("Nová", saved);
        Assert.Equal((7L, "Nová"), (stored.Id, stored.Name));
        Assert.Equal(7L, read.Id);
        // The actions come in call order; only the last segment of each is compared, so this check
        // does not depend on the namespace prefix.
        Assert.Equal(new[] { "getListGisCfg", "updateGisCfg", "getGisCfg", "deleteGisCfg" },
            service.Actions.Select(a => a.Substring(a.LastIndexOf('/') + 1)));
    }

    [Fact]
    public async Task GisCfg_fault_comes_back_as_Vyjimka()
    {
        // The true flag sends this element as the fault detail. Its attributes become Vyjimka's
        // TypVyjimky and Informace, and the attribute value maps to the enum member
        // ExistujiIkisObjektyNavazaneNaKonfiguraci.
        using var service = new SoapLoopbackService((_, _) =>
            ($"<r:vyjimkaElement xmlns:r=\"{CfgNs}\" typVyjimky=\"existujiIkisObjektyNavazaneNaKonfiguraci\" informace=\"modul OŘ\" />", true));
        var client = new RalriroGisCfgPortClient(new BasicHttpBinding(), At(service));

        var fault = await Assert.ThrowsAsync<FaultException<Vyjimka>>(() => client.DeleteGisCfgAsync(7));

        Assert.Equal(TypVyjimky.ExistujiIkisObjektyNavazaneNaKonfiguraci, fault.Detail.TypVyjimky);
        Assert.Equal("modul OŘ", fault.Detail.Informace);
    }

    [Fact]
    public async Task GisData_client_reads_incident_and_vehicle_lists_with_their_subtypes()
    {
        // One callback serves both calls: an action ending in /getIncidentList gets the incident
        // list, and any other action gets the vehicle list.
        using var service = new SoapLoopbackService((action, _) => action.EndsWith("/getIncidentList")
            ? ($"<r:getIncidentListResponse xmlns:r=\"{DataNs}\">" +
               Item<Incident>(new IncidentHZS { Id = 1, Address = "Hlavní 1", ClassificationId = 12, ClassificationIdSpecified = true }, "incidentList") +
               Item<Incident>(new Incident { Id = 2, StateName = "Otevřená" }, "incidentList") +
               "</r:getIncidentListResponse>", false)
            : ($"<r:getVehicleListResponse xmlns:r=\"{DataNs}\">" +
               Item<Vehicle>(new VehicleHZS { Id = 10, CallSign = "CAS 20", Geometry = new Point { X = 1, Y = 2, EPSG = 5514 } }, "vehicleList") +
               "</r:getVehicleListResponse>", false));
        var client = new RalriroGisDataPortClient(new BasicHttpBinding(), At(service));

        var incidents = (await client.GetIncidentListAsync(new GetIncidentList())).GetIncidentListResponse1;
        var vehicles = (await client.GetVehicleListAsync(new GetVehicleList())).GetVehicleListResponse1;

        Assert.Equal(2, incidents.Count);
        var hzs = Assert.IsType<IncidentHZS>(incidents[0]);
        Assert.Equal((1L, "Hlavní 1", 12L), (hzs.Id, hzs.Address, hzs.ClassificationId));
        Assert.Equal("Otevřená", incidents[1].StateName);
        var vehicle = Assert.IsType<VehicleHZS>(Assert.Single(vehicles));
        // The vehicle keeps its subtype and its Point geometry through the list response; the Y
        // value of 2 is read back as 2f.
        Assert.Equal((10L, "CAS 20", 2f), (vehicle.Id, vehicle.CallSign, ((Point)vehicle.Geometry).Y));
        Assert.Equal(new[] { $"{DataNs}/getIncidentList", $"{DataNs}/getVehicleList" }, service.Actions);
    }
}
