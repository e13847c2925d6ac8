using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace GisPublicContracts.IntegrationDTOs.RalriroGisDataService;

#pragma warning disable 1591

[GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
[SerializableAttribute()]
[XmlTypeAttribute(AnonymousType=true, Namespace="http://www.contracts.example/WSDL/RalriroGisData.wsdl", TypeName="getIncidentIncidentType")]
public enum GetIncidentIncidentType {
    
    [XmlEnumAttribute("open")]
    Open,
    
    [XmlEnumAttribute("deque")]
    Deque,
}

#pragma warning restore 1591
