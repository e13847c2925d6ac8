namespace WELNEVEL.WSDPPlugin
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/baseTypes/v2.9")]
    public enum MapaMeritkoType {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("500")]
        Item500,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1000")]
        Item1000,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("2000")]
        Item2000,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/baseTypes/v2.9")]
    public enum MapaTypBoduType {
        
        /// <remarks/>
        p,
        
        /// <remarks/>
        s,
        
        // The names WSDPClient's generation gave the same two points.
        parcela = p,
        st_x003F_ba = s,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/baseTypes/v2.9")]
    public enum TypSeznamuObjektuType {
        
        /// <remarks/>
        PAR_S,
        
        /// <remarks/>
        STA_S,
        
        /// <remarks/>
        JED_S,
        
        /// <remarks/>
        PRA_S,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/baseTypes/v2.9")]
    public enum ZpravaServeruTypeType {
        
        /// <remarks/>
        INFORMACE,
        
        /// <remarks/>
        VAROVANI,
        
        /// <remarks/>
        CHYBA,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/baseTypes/v2.9")]
    public enum TypVlastnikaSestavyType {
        
        /// <remarks/>
        OFO,
        
        /// <remarks/>
        OPO,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/baseTypes/v2.9")]
    public enum ReportStavType {
        
        /// <remarks/>
        čeká,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("vytváří se")]
        vytváříse,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("podepisuje se")]
        podepisujese,
        
        /// <remarks/>
        zpracován,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("chyba při vytváření")]
        chybapřivytváření,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("chyba při zpracování")]
        chybapřizpracování,
        
        /// <remarks/>
        zaúčtován,
        
        /// <remarks/>
        zrušen,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/baseTypes/v2.9")]
    public enum MapaFormatPapiruType {
        
        /// <remarks/>
        A3,
        
        /// <remarks/>
        A4,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", IncludeInSchema=false)]
    public enum ItemsChoiceType6 {
        
        /// <remarks/>
        katastrUzemiKod,
        
        /// <remarks/>
        kmenoveCislo,
        
        /// <remarks/>
        parcelaId,
        
        /// <remarks/>
        poddeleni,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", IncludeInSchema=false)]
    public enum ItemsChoiceType4 {
        
        /// <remarks/>
        katastrUzemiKod,
        
        /// <remarks/>
        parcelaId,
        
        /// <remarks/>
        souradniceX,
        
        /// <remarks/>
        souradniceY,
        
        /// <remarks/>
        stavbaId,
        
        /// <remarks/>
        typBodu,
        
        /// <remarks/>
        vzdalenost,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", IncludeInSchema=false)]
    public enum ItemsChoiceType3 {
        
        /// <remarks/>
        cisloJednaci,
        
        /// <remarks/>
        overovaciDolozka,
        
        /// <remarks/>
        poradoveCislo,
        
        /// <remarks/>
        ucelKod,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", IncludeInSchema=false)]
    public enum ItemsChoiceType7 {
        
        /// <remarks/>
        cisloJednaci,
        
        /// <remarks/>
        overovaciDolozka,
        
        /// <remarks/>
        poradoveCislo,
        
        /// <remarks/>
        ucelKod,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", IncludeInSchema=false)]
    public enum ItemsChoiceType8 {
        
        /// <remarks/>
        castObceKod,
        
        /// <remarks/>
        cisloDomovni,
        
        /// <remarks/>
        stavbaId,
        
        /// <remarks/>
        typStavbyKod,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", IncludeInSchema=false)]
    public enum ItemsChoiceType9 {
        
        /// <remarks/>
        cisloJednaci,
        
        /// <remarks/>
        overovaciDolozka,
        
        /// <remarks/>
        poradoveCislo,
        
        /// <remarks/>
        ucelKod,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", IncludeInSchema=false)]
    public enum ItemsChoiceType5 {
        
        /// <remarks/>
        castObceKod,
        
        /// <remarks/>
        cisloDomovni,
        
        /// <remarks/>
        cisloJednotky,
        
        /// <remarks/>
        jednotkaId,
        
        /// <remarks/>
        typStavbyKod,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://katastr.cuzk.cz/sestavy/v2.9", ConfigurationName="sestavy")]
    public interface sestavy
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujCenoveUdajeDleNemovitosti", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        generujCenoveUdajeDleNemovitostiResponse generujCenoveUdajeDleNemovitosti(generujCenoveUdajeDleNemovitostiRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujCenoveUdajeDleNemovitosti", ReplyAction="*")]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujCenoveUdajeDleNemovitostiAsync(generujCenoveUdajeDleNemovitostiRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujCenoveUdajeDleRizeni", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        generujCenoveUdajeDleNemovitostiResponse generujCenoveUdajeDleRizeni(generujCenoveUdajeDleRizeniRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujCenoveUdajeDleRizeni", ReplyAction="*")]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujCenoveUdajeDleRizeniAsync(generujCenoveUdajeDleRizeniRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujCenoveUdajeDleKu", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        generujCenoveUdajeDleNemovitostiResponse generujCenoveUdajeDleKu(generujCenoveUdajeDleKuRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujCenoveUdajeDleKu", ReplyAction="*")]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujCenoveUdajeDleKuAsync(generujCenoveUdajeDleKuRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujEvidenciPravProOsobu", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        generujCenoveUdajeDleNemovitostiResponse generujEvidenciPravProOsobu(generujEvidenciPravProOsobuRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujEvidenciPravProOsobu", ReplyAction="*")]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujEvidenciPravProOsobuAsync(generujEvidenciPravProOsobuRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujInfoOBodech", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        generujCenoveUdajeDleNemovitostiResponse generujInfoOBodech(generujInfoOBodechRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujInfoOBodech", ReplyAction="*")]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujInfoOBodechAsync(generujInfoOBodechRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujInfoOJednotkach", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        generujCenoveUdajeDleNemovitostiResponse generujInfoOJednotkach(generujInfoOJednotkachRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujInfoOJednotkach", ReplyAction="*")]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujInfoOJednotkachAsync(generujInfoOJednotkachRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujInfoOParcelach", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        generujCenoveUdajeDleNemovitostiResponse generujInfoOParcelach(generujInfoOParcelachRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujInfoOParcelach", ReplyAction="*")]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujInfoOParcelachAsync(generujInfoOParcelachRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujInfoORizeni", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        generujCenoveUdajeDleNemovitostiResponse generujInfoORizeni(generujInfoORizeniRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujInfoORizeni", ReplyAction="*")]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujInfoORizeniAsync(generujInfoORizeniRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujInfoOStavbach", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        generujCenoveUdajeDleNemovitostiResponse generujInfoOStavbach(generujInfoOStavbachRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujInfoOStavbach", ReplyAction="*")]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujInfoOStavbachAsync(generujInfoOStavbachRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujLV", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        generujCenoveUdajeDleNemovitostiResponse generujLV(generujLVRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujLV", ReplyAction="*")]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujLVAsync(generujLVRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujLVPresOS", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        generujCenoveUdajeDleNemovitostiResponse generujLVPresOS(generujLVPresOSRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujLVPresOS", ReplyAction="*")]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujLVPresOSAsync(generujLVPresOSRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujLVPresObjekty", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        generujCenoveUdajeDleNemovitostiResponse generujLVPresObjekty(generujLVPresObjektyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujLVPresObjekty", ReplyAction="*")]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujLVPresObjektyAsync(generujLVPresObjektyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujLVZjednodusene", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        generujCenoveUdajeDleNemovitostiResponse generujLVZjednodusene(generujLVZjednoduseneRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujLVZjednodusene", ReplyAction="*")]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujLVZjednoduseneAsync(generujLVZjednoduseneRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujMapu", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        generujCenoveUdajeDleNemovitostiResponse generujMapu(generujMapuRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujMapu", ReplyAction="*")]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujMapuAsync(generujMapuRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujPrehledVlastnictvi", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        generujCenoveUdajeDleNemovitostiResponse generujPrehledVlastnictvi(generujPrehledVlastnictviRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujPrehledVlastnictvi", ReplyAction="*")]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujPrehledVlastnictviAsync(generujPrehledVlastnictviRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//seznamSestav", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        generujCenoveUdajeDleNemovitostiResponse seznamSestav(seznamSestavRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//seznamSestav", ReplyAction="*")]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> seznamSestavAsync(seznamSestavRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//smazSestavu", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        generujCenoveUdajeDleNemovitostiResponse smazSestavu(smazSestavuRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//smazSestavu", ReplyAction="*")]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> smazSestavuAsync(smazSestavuRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//vratSestavu", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        generujCenoveUdajeDleNemovitostiResponse vratSestavu(vratSestavuRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//vratSestavu", ReplyAction="*")]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> vratSestavuAsync(vratSestavuRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//vypisUctu", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        generujCenoveUdajeDleNemovitostiResponse vypisUctu(vypisUctuRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//vypisUctu", ReplyAction="*")]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> vypisUctuAsync(vypisUctuRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujInfoOPravuStavby", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        generujInfoOPravuStavbyResponse generujInfoOPravuStavby(generujInfoOPravuStavbyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujInfoOPravuStavby", ReplyAction="*")]
        System.Threading.Tasks.Task<generujInfoOPravuStavbyResponse> generujInfoOPravuStavbyAsync(generujInfoOPravuStavbyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujVystupZeSbirkyListin", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        generujVystupZeSbirkyListinResponse generujVystupZeSbirkyListin(generujVystupZeSbirkyListinRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://katastr.cuzk.cz/sestavy//generujVystupZeSbirkyListin", ReplyAction="*")]
        System.Threading.Tasks.Task<generujVystupZeSbirkyListinResponse> generujVystupZeSbirkyListinAsync(generujVystupZeSbirkyListinRequest request);
    }
}
