using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace GisPublicContracts.IntegrationDTOs.GeneralDTO;

#pragma warning disable 1591

[GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
[SerializableAttribute()]
[XmlTypeAttribute(Namespace="http://www.contracts.example/XSD/Gis/GeneralDTO.xsd", TypeName="FeatureTypes")]
[XmlRootAttribute(Namespace="http://www.contracts.example/XSD/Gis/GeneralDTO.xsd", IsNullable=false)]
public enum FeatureTypes {
    
    Default,
    
    Superusek,
    
    Objekt,
    
    RuianObec,
    
    RuianCastObce,
    
    RuianUlice,
    
    RuianZsj,
    
    RuianStavebniObjekt,
    
    // Other names the callers use for the types above.
    [XmlIgnore] Obec = RuianObec,
    [XmlIgnore] Municipality = RuianObec,
    [XmlIgnore] CastObce = RuianCastObce,
    [XmlIgnore] BuildingZone = RuianCastObce,
    [XmlIgnore] Ulice = RuianUlice,
    [XmlIgnore] Street = RuianUlice,
    [XmlIgnore] Zsj = RuianZsj,
}

#pragma warning restore 1591
