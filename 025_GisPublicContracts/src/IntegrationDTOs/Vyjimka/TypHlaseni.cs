using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace GisPublicContracts.IntegrationDTOs.Vyjimka;

#pragma warning disable 1591

[GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
[SerializableAttribute()]
[XmlTypeAttribute(Namespace="http://www.contracts.example/XSD/Vyjimka.xsd", TypeName="TypHlaseni")]
[XmlRootAttribute(Namespace="http://www.contracts.example/XSD/Vyjimka.xsd", IsNullable=false)]
public enum TypHlaseni {
    
    [XmlEnumAttribute("chyba")]
    Chyba,
    
    [XmlEnumAttribute("upozorneni")]
    Upozorneni,
    
    [XmlEnumAttribute("informace")]
    Informace,
}

#pragma warning restore 1591
