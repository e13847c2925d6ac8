using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace GisPublicContracts.IntegrationDTOs.Lokalizace;

#pragma warning disable 1591

[GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
[SerializableAttribute()]
[XmlTypeAttribute(Namespace="http://www.contracts.example/XSD/Lokalizace.xsd", TypeName="TypLokalizace")]
[XmlRootAttribute(Namespace="http://www.contracts.example/XSD/Lokalizace.xsd", IsNullable=false)]
public enum TypLokalizace {
    
    Info35,
    
    O2,
    
    TM,
    
    VF,
    
    // Other names the callers use for the types above.
    [XmlIgnore] Info35S41 = Info35,
    [XmlIgnore] TMobile = TM,
    [XmlIgnore] Vodafone = VF,
}

#pragma warning restore 1591
