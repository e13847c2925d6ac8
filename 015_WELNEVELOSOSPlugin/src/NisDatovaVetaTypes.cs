using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Xml.Serialization;

// Data types and messages of the NIS "DatovaVeta" service, beside the client and the enums in
// WELNEVEL.OSOSPlugin.cs; element names are those the callers and the OSOS REST answer use.

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public partial class DatovaVeta
{
}

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public partial class Hlavicka
{
    public DateTime datumVytvoreni { get; set; }

    public string idDatovaVeta { get; set; }

    public OrganizacniJednotka odesilatel { get; set; }
}

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public partial class HlavickaIn : Hlavicka
{
}

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public partial class OrganizacniJednotka
{
    public string id { get; set; }

    public string kod { get; set; }
}

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public partial class TeloDatovaVeta
{
}

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public partial class TeloOperacniSituace : TeloDatovaVeta
{
    public ObrazSpolecneOperacniSituace obrazSpolecneOperacniSituace { get; set; }
}

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public partial class ObrazSpolecneOperacniSituace
{
    public DateTime datumVytvoreni { get; set; }

    public string idUdalost { get; set; }

    [XmlElement("grafikaList")]
    public GrafickyPrvekT[] grafikaList { get; set; }
}

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public partial class GrafickyPrvekT
{
    public string idGr { get; set; }

    public string poznamka { get; set; }

    public DateTime time { get; set; }

    public string typ { get; set; }

    [XmlElement("graphic")]
    public GraphicT[] graphic { get; set; }

    public bool smazat { get; set; }

    [XmlIgnore]
    public bool smazatSpecified { get; set; }
}

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public partial class GraphicT
{
    public SymbolIdT symbolId { get; set; }

    public GeometryT geometry { get; set; }
}

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public partial class SymbolIdT
{
    public string id { get; set; }
}

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public partial class GeometryT
{
    public string wkt { get; set; }

    public int srid { get; set; }
}

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public partial class NisMessageOperacniSituace : DatovaVeta
{
    public HlavickaIn hlavicka { get; set; }

    public TeloOperacniSituace teloDatovaVeta { get; set; }
}

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public partial class NisMessageSaP : DatovaVeta
{
}

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public partial class NisMessageUdalost : DatovaVeta
{
}

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public partial class NisMessageZadostOZaslaniCiselniku : DatovaVeta
{
}

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public partial class NisMessageZadostOAktualniStavMu : DatovaVeta
{
}

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public partial class AliveRequest
{
    public string senderId { get; set; }
}

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public partial class AliveResponse
{
}

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public partial class MonitoringOrRequest
{
}

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public partial class OK
{
}

[GeneratedCode("System.ServiceModel", "4.0.0.0")]
[MessageContract(IsWrapped = false)]
public partial class prijmoutSaPRequest
{
    [MessageBodyMember(Namespace = "urn:cz:nisizs:common:dto:datovaveta", Order = 0)]
    public NisMessageSaP nisMessageSaP;
}

[GeneratedCode("System.ServiceModel", "4.0.0.0")]
[MessageContract(IsWrapped = false)]
public partial class prijmoutOperacniSituaceRequest
{
    [MessageBodyMember(Namespace = "urn:cz:nisizs:common:dto:datovaveta", Order = 0)]
    public NisMessageOperacniSituace nisMessageOperacniSituace;
}

[GeneratedCode("System.ServiceModel", "4.0.0.0")]
[MessageContract(IsWrapped = false)]
public partial class prijmoutUdalostRequest
{
    [MessageBodyMember(Namespace = "urn:cz:nisizs:common:dto:datovaveta", Order = 0)]
    public NisMessageUdalost nisMessageUdalost;
}

[GeneratedCode("System.ServiceModel", "4.0.0.0")]
[MessageContract(IsWrapped = false)]
public partial class prijmoutZadostOZaslaniCiselnikuRequest
{
    [MessageBodyMember(Namespace = "urn:cz:nisizs:common:dto:datovaveta", Order = 0)]
    public NisMessageZadostOZaslaniCiselniku nisMessageZadostOZaslaniCiselniku;
}

[GeneratedCode("System.ServiceModel", "4.0.0.0")]
[MessageContract(IsWrapped = false)]
public partial class prijmoutZadostOAktualniStavMuRequest
{
    [MessageBodyMember(Namespace = "urn:cz:nisizs:common:dto:datovaveta", Order = 0)]
    public NisMessageZadostOAktualniStavMu nisMessageZadostOAktualniStavMu;
}

[GeneratedCode("System.ServiceModel", "4.0.0.0")]
[MessageContract(IsWrapped = false)]
public partial class prijmoutSaPResponse
{
    [MessageBodyMember(Namespace = "urn:cz:nisizs:common:dto:datovaveta", Order = 0)]
    public OK okResponse;
}

[GeneratedCode("System.ServiceModel", "4.0.0.0")]
[MessageContract(IsWrapped = false)]
public partial class isAliveRequest
{
    [MessageBodyMember(Namespace = "urn:cz:nisizs:common:dto:datovaveta", Order = 0)]
    public AliveRequest aliveRequest;
}

[GeneratedCode("System.ServiceModel", "4.0.0.0")]
[MessageContract(IsWrapped = false)]
public partial class isAliveResponse
{
    [MessageBodyMember(Namespace = "urn:cz:nisizs:common:dto:datovaveta", Order = 0)]
    public AliveResponse aliveResponse;
}

[GeneratedCode("System.ServiceModel", "4.0.0.0")]
[MessageContract(IsWrapped = false)]
public partial class monitoringOrRequest1
{
    [MessageBodyMember(Namespace = "urn:cz:nisizs:common:dto:datovaveta", Order = 0)]
    public MonitoringOrRequest monitoringOrRequest;
}

namespace cz.nisizs.common.dto.datovaveta
{
    [GeneratedCode("svcutil", "4.6.81.0")]
    [Serializable]
    [XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
    public partial class TemporaryError
    {
    }

    [GeneratedCode("svcutil", "4.6.81.0")]
    [Serializable]
    [XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
    public partial class DataError
    {
    }

    [GeneratedCode("svcutil", "4.6.81.0")]
    [Serializable]
    [XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
    public partial class ConnectionError
    {
    }
}
