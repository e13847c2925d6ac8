/*
 * Runs the generated NIS DatovaVeta SOAP client against NisDatovaVetaLoopback, an in-process
 * service that records each call as its action name and received body element. Each test builds a
 * fresh loopback and client, sends one request and checks the typed response. It then reads the
 * recorded XML by namespace-qualified element names to prove what went over the wire.
 */
using System.ServiceModel;
using System.Xml.Linq;
using Esri.ArcGISRuntime.Geometry;
using NisDatovaVetaService;
using WELNEVEL.EsriUtils.WKTUtils;
using Xunit;

namespace IzsAdmin.Tests;

/// <summary>
/// 015 OSOS: the NIS "DatovaVeta" client against a loopback service, as "Test OSOS" and "Odeslat na
/// server" call it. The rest of the plugin (OSOSViewModel, MapVisualizer, the windows) holds WPF
/// types and does not load here.
/// </summary>
public class OsosTests
{
    /// <summary>
    /// Elements of the received messages are looked up in the loopback's data namespace; an
    /// unqualified name would find nothing.
    /// </summary>
    static readonly XNamespace Ns = NisDatovaVetaLoopback.DtoNs;

    /// <summary>
    /// BasicHttpBinding carries plain SOAP over HTTP to the loopback's URL, and a new client for
    /// each call keeps nothing shared between tests.
    /// </summary>
    static NisDatovaVetaClient Client(NisDatovaVetaLoopback service) =>
        new(new BasicHttpBinding(), new EndpointAddress(service.Url));

    [Fact]
    public async Task IsAlive_sends_the_sender_id_and_reads_the_answer()
    {
        using var service = new NisDatovaVetaLoopback();

        var response = await Client(service).isAliveAsync(new AliveRequest { senderId = "5f1c2a9e-0000-4000-8000-000000000001" });

        Assert.NotNull(response.aliveResponse);
        // Exactly one call must have reached the service; the tuple holds the SOAP action and the
        // request's body element.
        var (action, message) = Assert.Single(service.Received);
        Assert.Equal("isAlive", action);
        Assert.Equal(Ns + "aliveRequest", message.Name);
        Assert.Equal("5f1c2a9e-0000-4000-8000-000000000001", (string)message.Element(Ns + "senderId"));
    }

    [Fact]
    public async Task PrijmoutOperacniSituace_sends_the_drawings_in_5514_with_deletions_marked()
    {
        using var service = new NisDatovaVetaLoopback();
        var wkt = new StringWriter();
        // The polygon is written as WKT text into the StringWriter, and the same string is later
        // expected verbatim in the sent geometry.
        new GeometryToWkt().AppendGeometryTaggedText(new Polygon(new[]
        {
            new MapPoint(-740000.1, -1050000.2), new MapPoint(-739900.3, -1050000.2), new MapPoint(-739900.3, -1049900.4)
        }), 0, wkt);
        var message = new NisMessageOperacniSituace
        {
            hlavicka = new HlavickaIn
            {
                datumVytvoreni = DateTime.Now, idDatovaVeta = Guid.NewGuid().ToString(),
                odesilatel = new OrganizacniJednotka { id = "00000000-0000-0000-0000-0000000000aa", kod = "HZS-S" }
            },
            teloDatovaVeta = new TeloOperacniSituace
            {
                obrazSpolecneOperacniSituace = new ObrazSpolecneOperacniSituace
                {
                    datumVytvoreni = DateTime.Now, idUdalost = "inc-42",
                    grafikaList = new[]
                    {
                        new GrafickyPrvekT
                        {
                            // The first item carries geometry and leaves smazatSpecified false, so
                            // XmlSerializer emits no smazat element for it; the second item sets
                            // both, which is what puts smazat on the wire.
                            idGr = "g-1", time = DateTime.Now, typ = "UZA", poznamka = "Uzavřeno",
                            graphic = new[] { new GraphicT { symbolId = new SymbolIdT { id = string.Empty }, geometry = new GeometryT { wkt = wkt.ToString(), srid = 5514 } } }
                        },
                        new GrafickyPrvekT { idGr = "g-2", time = DateTime.Now, typ = "KON", smazat = true, smazatSpecified = true }
                    }
                }
            }
        };

        var response = await Client(service).prijmoutOperacniSituaceAsync(message);

        Assert.NotNull(response.okResponse);
        var (action, received) = Assert.Single(service.Received);
        Assert.Equal("prijmoutOperacniSituace", action);
        Assert.Equal(("00000000-0000-0000-0000-0000000000aa", "HZS-S"),
            ((string)received.Element(Ns + "hlavicka").Element(Ns + "odesilatel").Element(Ns + "id"),
             (string)received.Element(Ns + "hlavicka").Element(Ns + "odesilatel").Element(Ns + "kod")));
        var obraz = received.Element(Ns + "teloDatovaVeta").Element(Ns + "obrazSpolecneOperacniSituace");
        Assert.Equal("inc-42", (string)obraz.Element(Ns + "idUdalost"));
        // grafikaList is serialized as repeated sibling elements, one per array item, so Elements
        // returns them in the order given.
        var items = obraz.Elements(Ns + "grafikaList").ToList();
        Assert.Equal(new[] { "g-1", "g-2" }, items.Select(i => (string)i.Element(Ns + "idGr")));
        Assert.Equal(new[] { "UZA", "KON" }, items.Select(i => (string)i.Element(Ns + "typ")));
        var geometry = items[0].Element(Ns + "graphic").Element(Ns + "geometry");
        // The srid travels as element text, so it compares as the string 5514.
        Assert.Equal((wkt.ToString(), "5514"), ((string)geometry.Element(Ns + "wkt"), (string)geometry.Element(Ns + "srid")));
        Assert.StartsWith("POLYGON", (string)geometry.Element(Ns + "wkt"));
        Assert.Null(items[0].Element(Ns + "smazat"));
        Assert.Equal("true", (string)items[1].Element(Ns + "smazat"));
    }
}
