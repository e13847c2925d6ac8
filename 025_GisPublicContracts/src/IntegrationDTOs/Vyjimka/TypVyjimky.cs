using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace GisPublicContracts.IntegrationDTOs.Vyjimka;

#pragma warning disable 1591

[GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
[SerializableAttribute()]
[XmlTypeAttribute(Namespace="http://www.contracts.example/XSD/Vyjimka.xsd", TypeName="TypVyjimky")]
public enum TypVyjimky {
    
    [XmlEnumAttribute("vnitrniChyba")]
    VnitrniChyba,
    
    [XmlEnumAttribute("chybnaVerze")]
    ChybnaVerze,
    
    [XmlEnumAttribute("chybnaOpravneni")]
    ChybnaOpravneni,
    
    [XmlEnumAttribute("chybaDatabaze")]
    ChybaDatabaze,
    
    [XmlEnumAttribute("neniImplementovano")]
    NeniImplementovano,
    
    [XmlEnumAttribute("entitaNenalezena")]
    EntitaNenalezena,
    
    [XmlEnumAttribute("chybaArgumentu")]
    ChybaArgumentu,
    
    [XmlEnumAttribute("chybaUVG")]
    ChybaUVG,
    
    [XmlEnumAttribute("komunikacniChyba")]
    KomunikacniChyba,
    
    [XmlEnumAttribute("nepovolenaZmenaStavu")]
    NepovolenaZmenaStavu,
    
    [XmlEnumAttribute("zaznamJizExistuje")]
    ZaznamJizExistuje,
    
    [XmlEnumAttribute("zaznamJeUzamcen")]
    ZaznamJeUzamcen,
    
    [XmlEnumAttribute("zaznamNelzeOdemknout")]
    ZaznamNelzeOdemknout,
    
    [XmlEnumAttribute("zaznamNelzeUzamknout")]
    ZaznamNelzeUzamknout,
    
    [XmlEnumAttribute("nezadanyPovinneParametry")]
    NezadanyPovinneParametry,
    
    [XmlEnumAttribute("zaznamNelzeOdstranit")]
    ZaznamNelzeOdstranit,
    
    [XmlEnumAttribute("nelzeProvestOperaci")]
    NelzeProvestOperaci,
    
    [XmlEnumAttribute("nedostatekZdroju")]
    NedostatekZdroju,
    
    [XmlEnumAttribute("chybnyCid")]
    ChybnyCid,
    
    [XmlEnumAttribute("existujiIkisObjektyNavazaneNaKonfiguraci")]
    ExistujiIkisObjektyNavazaneNaKonfiguraci,
}

#pragma warning restore 1591
