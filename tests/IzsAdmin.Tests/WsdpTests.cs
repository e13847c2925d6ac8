/*
 * These tests run WSDPClient against a SestavyLoopbackService, which records each SOAP operation
 * name and envelope and answers with the given report bytes and status strings. Client points a
 * new client at the loopback and turns off its service certificate check through a private proxy
 * field. The first test follows a parcel PDF through request, polling, fetch, delete and a
 * temp-file write, then calls again for the same parcel. The second test checks that a map click
 * yields a parcel or building id plus a definition point.
 */
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Text;
using Esri.ArcGISRuntime.Geometry;
using WELNEVEL.WSDPPlugin;
using WELNEVEL.WSDPPlugin.Client;
using WsdpSestavyService;
using Xunit;

namespace IzsAdmin.Tests;

/// <summary>
/// 029 WSDP: WSDPClient against a loopback "sestavy" service. The plugin itself (menu controls, map
/// lookups, GenerateWsdpPdf) holds WPF-typed fields and cannot be constructed here, and every path
/// through ShowErrorMessage ends in a notification manager or dialog that needs WPF.
/// </summary>
public class WsdpTests
{
    static WSDPClient Client(SestavyLoopbackService service)
    {
        // The fourth argument is the reference number the first test expects to see as
        // cisloJednaci in the request envelope.
        var client = new WSDPClient(service.Url, "uzivatel", "heslo", "ČJ 15/2024", "", null, null);
        // The loopback's certificate is its own, so the test lets the client accept it.
        var proxy = (ClientBase<sestavy>)typeof(WSDPClient).GetField("_sestavyClient", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(client);
        // This depends on the private field name _sestavyClient; if it changes, GetField returns
        // null and this line throws.
        proxy!.ClientCredentials.ServiceCertificate.SslCertificateAuthentication =
            new X509ServiceCertificateAuthentication { CertificateValidationMode = X509CertificateValidationMode.None };
        return client;
    }

    [Fact]
    public async Task Parcel_report_is_requested_polled_fetched_deleted_written_and_reused_for_15_minutes()
    {
        // The NUL byte makes the payload non-text, so the byte comparisons below check that the
        // data was stored and written unchanged.
        var pdf = Encoding.ASCII.GetBytes("%PDF-1.4 parcela\n\0\u00ff binary");
        // There are three statuses and three seznamSestav polls expected below, so the client
        // keeps polling until the report shows as processed.
        using var service = new SestavyLoopbackService(_ => pdf, "čeká", "vytváří se", "zpracován");
        var client = Client(service);
        // A random id keeps this run clear of temp files or cached reports left by other runs.
        var parcelId = Random.Shared.NextInt64(1_000_000_000, 9_000_000_000);
        (long Id, byte[] Data, string Path)? completed = null;
        var raised = 0;
        client.GenerationCompleted += (id, _, data, path) => { completed = (id, data, path); raised++; };

        try
        {
            var path = await client.GetParcelPDFReportAsync(parcelId);
            // The second call adds no service requests, as the operation list below shows, yet
            // GenerationCompleted still fires, which is why raised is 2.
            var again = await client.GetParcelPDFReportAsync(parcelId);

            Assert.Equal(Path.Combine(Path.GetTempPath(), $"Parcel_{parcelId}.pdf"), path);
            Assert.Equal(pdf, File.ReadAllBytes(path));
            Assert.Equal((parcelId, path), (completed!.Value.Id, completed.Value.Path));
            Assert.Equal(pdf, completed.Value.Data);
            Assert.Equal(path, again);
            Assert.Equal(2, raised);
            Assert.Equal(new[] { "generujInfoOParcelach", "seznamSestav", "seznamSestav", "seznamSestav", "vratSestavu", "smazSestavu" },
                service.Requests.Select(r => r.Operation));
            // Stored is empty because smazSestavu deleted the report on the service after it was
            // fetched.
            Assert.Empty(service.Stored);
            var request = service.Requests[0].Envelope;
            foreach (var part in new[] { $"parcelaId>{parcelId}<", "format>pdf<", "cisloJednaci>ČJ 15/2024<", "ucelKod>1<", "Username>uzivatel<", "heslo<" })
                Assert.Contains(part, request);
            Assert.DoesNotContain("Timestamp", request);
        }
        finally
        {
            File.Delete(Path.Combine(Path.GetTempPath(), $"Parcel_{parcelId}.pdf"));
        }
    }

    [Fact]
    public async Task Point_report_gives_the_parcel_or_building_id_and_hands_back_its_definition_point()
    {
        var report = Encoding.UTF8.GetBytes("<InfoOBodech><BOD><PAR_ID>2233445566</PAR_ID><STA_ID>7788990011</STA_ID>" +
                                            "<SOURADNICE_X>1045000.12</SOURADNICE_X><SOURADNICE_Y>742000.34</SOURADNICE_Y></BOD></InfoOBodech>");
        using var service = new SestavyLoopbackService(_ => report, "zpracován");
        var client = Client(service);
        // The request flips and negates the axes, rounded to two decimals: Y -1045678.912 is sent
        // as souradniceX 1045678.91, and X -742345.678 as souradniceY 742345.68.
        var click = new MapPoint(-742345.678, -1045678.912);
        MapPoint parcelPoint = null, buildingPoint = null;

        var parcel = await client.GetParcelOrBuildingIdAsync(click, true, p => parcelPoint = p);
        var building = await client.GetParcelOrBuildingIdAsync(click, false, p => buildingPoint = p);

        Assert.Equal((2233445566L, 7788990011L), (parcel, building));
        // The reply is mapped back the same way: SOURADNICE_Y 742000.34 becomes X -742000.34, and
        // SOURADNICE_X 1045000.12 becomes Y -1045000.12.
        Assert.Equal((-742000.34, -1045000.12), (parcelPoint.X, parcelPoint.Y));
        Assert.Equal((-742000.34, -1045000.12), (buildingPoint.X, buildingPoint.Y));
        var requests = service.Requests.Where(r => r.Operation == "generujInfoOBodech").Select(r => r.Envelope).ToList();
        foreach (var request in requests)
            foreach (var part in new[] { "souradniceX>1045678.91<", "souradniceY>742345.68<", "format>xml<" })
                Assert.Contains(part, request);
        // Passing true asks for a parcel (typBodu p) and false for a building (typBodu s), so each
        // call reads a different id from the same reply.
        Assert.Contains("typBodu>p<", requests[0]);
        Assert.Contains("typBodu>s<", requests[1]);
        Assert.Empty(service.Stored);
    }
}
