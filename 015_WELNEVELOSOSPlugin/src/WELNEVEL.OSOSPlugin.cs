using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Xml.Serialization;

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public enum KompatibilniVerzeDv
{
    [XmlEnum("v_2.11")] v_211,
}

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public enum TypLinkaTisnovehoVolani
{
    [XmlEnum("112")] Item112,
    [XmlEnum("150")] Item150,
    [XmlEnum("155")] Item155,
    [XmlEnum("158")] Item158,
}

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public enum ElementAction
{
    smazat,
}

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public enum TypChyby
{
    NEE,
    NEP,
}

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public enum TypPohlavi
{
    MUZ,
    ZEN,
    NEU,
}

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public enum TypCisloDomovni
{
    BCP,
    BCE,
    NPE,
}

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public enum TypStrana
{
    LEV,
    PRA,
    NEU,
}

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public enum TypNeodkladnost
{
    NNE,
    NEO,
}

[GeneratedCode("svcutil", "4.6.81.0")]
[Serializable]
[XmlType(Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
public enum TypCiselniky
{
    TypNalehavost,
    TypStupenPoplachu,
    TypSilyAProstredky,
    TypOperacniRizeni,
    TypSitVolajiciho,
    TypZraneniSilyAProstredky,
    TypStavUdalosti,
    TypStavSlozky,
    TypStavUcasti,
    TypStavSilyAProstredky,
    TypOperacniSituace,
    TypRoleAdminGUI,
    TypRoleHelpDesk,
    TypKlasifikace,
    TypSlozkaIZS,
    TypUrceniPolohy,
    LiniovaRajonizace,
    NeliniovaRajonizace,
}

[GeneratedCode("System.ServiceModel", "4.0.0.0")]
[ServiceContractAttribute(Namespace = "urn:cz:nisizs:common:webservice:datovaveta", ConfigurationName = "NisDatovaVeta")]
public interface NisDatovaVeta
{
    [OperationContractAttribute(Action = "prijmoutSaP", ReplyAction = "*")]
    [XmlSerializerFormat]
    [FaultContract(typeof (cz.nisizs.common.dto.datovaveta.TemporaryError), Action = "prijmoutSaP", Name = "temporaryError", Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
    [FaultContract(typeof (cz.nisizs.common.dto.datovaveta.DataError), Action = "prijmoutSaP", Name = "dataError", Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
    [ServiceKnownType(typeof (TeloDatovaVeta))]
    [ServiceKnownType(typeof (Hlavicka))]
    [ServiceKnownType(typeof (DatovaVeta))]
    prijmoutSaPResponse prijmoutSaP(prijmoutSaPRequest request);

    [OperationContractAttribute(Action = "prijmoutSaP", ReplyAction = "*")]
    System.Threading.Tasks.Task<prijmoutSaPResponse> prijmoutSaPAsync(prijmoutSaPRequest request);

    [OperationContractAttribute(Action = "prijmoutOperacniSituace", ReplyAction = "*")]
    [XmlSerializerFormat]
    [FaultContract(typeof (cz.nisizs.common.dto.datovaveta.TemporaryError), Action = "prijmoutOperacniSituace", Name = "temporaryError", Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
    [FaultContract(typeof (cz.nisizs.common.dto.datovaveta.DataError), Action = "prijmoutOperacniSituace", Name = "dataError", Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
    [ServiceKnownType(typeof (TeloDatovaVeta))]
    [ServiceKnownType(typeof (Hlavicka))]
    [ServiceKnownType(typeof (DatovaVeta))]
    prijmoutSaPResponse prijmoutOperacniSituace(prijmoutOperacniSituaceRequest request);

    [OperationContractAttribute(Action = "prijmoutOperacniSituace", ReplyAction = "*")]
    System.Threading.Tasks.Task<prijmoutSaPResponse> prijmoutOperacniSituaceAsync(prijmoutOperacniSituaceRequest request);

    [OperationContractAttribute(Action = "prijmoutUdalost", ReplyAction = "*")]
    [XmlSerializerFormat]
    [FaultContract(typeof (cz.nisizs.common.dto.datovaveta.TemporaryError), Action = "prijmoutUdalost", Name = "temporaryError", Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
    [FaultContract(typeof (cz.nisizs.common.dto.datovaveta.DataError), Action = "prijmoutUdalost", Name = "dataError", Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
    [ServiceKnownType(typeof (TeloDatovaVeta))]
    [ServiceKnownType(typeof (Hlavicka))]
    [ServiceKnownType(typeof (DatovaVeta))]
    prijmoutSaPResponse prijmoutUdalost(prijmoutUdalostRequest request);

    [OperationContractAttribute(Action = "prijmoutUdalost", ReplyAction = "*")]
    System.Threading.Tasks.Task<prijmoutSaPResponse> prijmoutUdalostAsync(prijmoutUdalostRequest request);

    [OperationContractAttribute(Action = "prijmoutZadostOZaslaniCiselniku", ReplyAction = "*")]
    [XmlSerializerFormat]
    [FaultContract(typeof (cz.nisizs.common.dto.datovaveta.TemporaryError), Action = "prijmoutZadostOZaslaniCiselniku", Name = "temporaryError", Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
    [FaultContract(typeof (cz.nisizs.common.dto.datovaveta.DataError), Action = "prijmoutZadostOZaslaniCiselniku", Name = "dataError", Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
    [ServiceKnownType(typeof (TeloDatovaVeta))]
    [ServiceKnownType(typeof (Hlavicka))]
    [ServiceKnownType(typeof (DatovaVeta))]
    prijmoutSaPResponse prijmoutZadostOZaslaniCiselniku(prijmoutZadostOZaslaniCiselnikuRequest request);

    [OperationContractAttribute(Action = "prijmoutZadostOZaslaniCiselniku", ReplyAction = "*")]
    System.Threading.Tasks.Task<prijmoutSaPResponse> prijmoutZadostOZaslaniCiselnikuAsync(prijmoutZadostOZaslaniCiselnikuRequest request);

    [OperationContractAttribute(Action = "prijmoutZadostOAktualniStavMu", ReplyAction = "*")]
    [XmlSerializerFormat]
    [FaultContract(typeof (cz.nisizs.common.dto.datovaveta.TemporaryError), Action = "prijmoutZadostOAktualniStavMu", Name = "temporaryError", Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
    [FaultContract(typeof (cz.nisizs.common.dto.datovaveta.DataError), Action = "prijmoutZadostOAktualniStavMu", Name = "dataError", Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
    [ServiceKnownType(typeof (TeloDatovaVeta))]
    [ServiceKnownType(typeof (Hlavicka))]
    [ServiceKnownType(typeof (DatovaVeta))]
    prijmoutSaPResponse prijmoutZadostOAktualniStavMu(prijmoutZadostOAktualniStavMuRequest request);

    [OperationContractAttribute(Action = "prijmoutZadostOAktualniStavMu", ReplyAction = "*")]
    System.Threading.Tasks.Task<prijmoutSaPResponse> prijmoutZadostOAktualniStavMuAsync(prijmoutZadostOAktualniStavMuRequest request);

    [OperationContractAttribute(Action = "isAlive", ReplyAction = "*")]
    [XmlSerializerFormat]
    [FaultContract(typeof (cz.nisizs.common.dto.datovaveta.TemporaryError), Action = "isAlive", Name = "temporaryError", Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
    [FaultContract(typeof (cz.nisizs.common.dto.datovaveta.DataError), Action = "isAlive", Name = "dataError", Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
    [ServiceKnownType(typeof (TeloDatovaVeta))]
    [ServiceKnownType(typeof (Hlavicka))]
    [ServiceKnownType(typeof (DatovaVeta))]
    isAliveResponse isAlive(isAliveRequest request);

    [OperationContractAttribute(Action = "isAlive", ReplyAction = "*")]
    System.Threading.Tasks.Task<isAliveResponse> isAliveAsync(isAliveRequest request);

    [OperationContractAttribute(Action = "monitoringOr", ReplyAction = "*")]
    [XmlSerializerFormat]
    [FaultContract(typeof (cz.nisizs.common.dto.datovaveta.TemporaryError), Action = "monitoringOr", Name = "temporaryError", Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
    [FaultContract(typeof (cz.nisizs.common.dto.datovaveta.ConnectionError), Action = "monitoringOr", Name = "connectionError", Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
    [FaultContract(typeof (cz.nisizs.common.dto.datovaveta.DataError), Action = "monitoringOr", Name = "dataError", Namespace = "urn:cz:nisizs:common:dto:datovaveta")]
    [ServiceKnownType(typeof (TeloDatovaVeta))]
    [ServiceKnownType(typeof (Hlavicka))]
    [ServiceKnownType(typeof (DatovaVeta))]
    isAliveResponse monitoringOr(monitoringOrRequest1 request);

    [OperationContractAttribute(Action = "monitoringOr", ReplyAction = "*")]
    System.Threading.Tasks.Task<isAliveResponse> monitoringOrAsync(monitoringOrRequest1 request);
}
