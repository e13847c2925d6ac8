using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace GisPublicContracts.IntegrationDTOs.IncidentDTO;

#pragma warning disable 1591

[GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
[SerializableAttribute()]
[XmlTypeAttribute(AnonymousType=true, Namespace="http://www.contracts.example/XSD/Gis/IncidentDTO.xsd")]
public enum IncidentDequeIncidentOrigin {
    
    ZZS,
    
    HZS,
    
    PCR,
    
    MPO,
    
    EPS,
    
    SMS,
}

#pragma warning restore 1591
