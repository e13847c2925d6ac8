// The rest of the "sestavy" proxy whose request types (ServiceReference1.cs), enums (WSDPClient.cs) and
// contract (DpV2Service_v2.9_Sestavy.cs) survive: the remaining request types, the response and report
// types, the message contracts and the client. Fields are those the operations' choice enums and the
// callers show.
namespace WELNEVEL.WSDPPlugin {
    using S = System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [S.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9")]
    public partial class GenerujInfoOBodechRequestType {
        [S.XmlElementAttribute("katastrUzemiKod", typeof(string), DataType="positiveInteger", Order=0)]
        [S.XmlElementAttribute("parcelaId", typeof(string), DataType="positiveInteger", Order=0)]
        [S.XmlElementAttribute("souradniceX", typeof(decimal), Order=0)]
        [S.XmlElementAttribute("souradniceY", typeof(decimal), Order=0)]
        [S.XmlElementAttribute("stavbaId", typeof(string), DataType="positiveInteger", Order=0)]
        [S.XmlElementAttribute("typBodu", typeof(MapaTypBoduType), Order=0)]
        [S.XmlElementAttribute("vzdalenost", typeof(decimal), Order=0)]
        [S.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items { get; set; }
        [S.XmlElementAttribute("ItemsElementName", Order=1)] [S.XmlIgnoreAttribute()]
        public ItemsChoiceType4[] ItemsElementName { get; set; }
        [S.XmlElementAttribute(Order=2)] public FormatSestavyType format { get; set; }
        [S.XmlElementAttribute(Order=3)] public AnoNeType pripojitXML { get; set; }
        [S.XmlIgnoreAttribute()] public bool pripojitXMLSpecified { get; set; }
        [S.XmlElementAttribute("cisloJednaci", typeof(string), Order=4)]
        [S.XmlElementAttribute("overovaciDolozka", typeof(AnoNeType), Order=4)]
        [S.XmlElementAttribute("poradoveCislo", typeof(string), Order=4)]
        [S.XmlElementAttribute("ucelKod", typeof(string), DataType="positiveInteger", Order=4)]
        [S.XmlChoiceIdentifierAttribute("Items1ElementName")]
        public object[] Items1 { get; set; }
        [S.XmlElementAttribute("Items1ElementName", Order=5)] [S.XmlIgnoreAttribute()]
        public Items1ChoiceType[] Items1ElementName { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [S.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9")]
    public partial class GenerujInfoOParcelachRequestType {
        [S.XmlElementAttribute("katastrUzemiKod", typeof(string), DataType="positiveInteger", Order=0)]
        [S.XmlElementAttribute("kmenoveCislo", typeof(string), DataType="positiveInteger", Order=0)]
        [S.XmlElementAttribute("parcelaId", typeof(string), DataType="positiveInteger", Order=0)]
        [S.XmlElementAttribute("poddeleni", typeof(string), DataType="positiveInteger", Order=0)]
        [S.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public string[] Items { get; set; }
        [S.XmlElementAttribute("ItemsElementName", Order=1)] [S.XmlIgnoreAttribute()]
        public ItemsChoiceType6[] ItemsElementName { get; set; }
        [S.XmlElementAttribute(Order=2)] public System.DateTime datumK { get; set; }
        [S.XmlIgnoreAttribute()] public bool datumKSpecified { get; set; }
        [S.XmlElementAttribute(Order=3)] public FormatSestavyType format { get; set; }
        [S.XmlElementAttribute(Order=4)] public AnoNeType pripojitXML { get; set; }
        [S.XmlIgnoreAttribute()] public bool pripojitXMLSpecified { get; set; }
        [S.XmlElementAttribute("cisloJednaci", typeof(string), Order=5)]
        [S.XmlElementAttribute("overovaciDolozka", typeof(AnoNeType), Order=5)]
        [S.XmlElementAttribute("poradoveCislo", typeof(string), Order=5)]
        [S.XmlElementAttribute("ucelKod", typeof(string), DataType="positiveInteger", Order=5)]
        [S.XmlChoiceIdentifierAttribute("Items1ElementName")]
        public object[] Items1 { get; set; }
        [S.XmlElementAttribute("Items1ElementName", Order=6)] [S.XmlIgnoreAttribute()]
        public Items1ChoiceType2[] Items1ElementName { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [S.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9")]
    public partial class GenerujInfoOStavbachRequestType {
        [S.XmlElementAttribute("castObceKod", typeof(string), DataType="positiveInteger", Order=0)]
        [S.XmlElementAttribute("cisloDomovni", typeof(string), DataType="positiveInteger", Order=0)]
        [S.XmlElementAttribute("stavbaId", typeof(string), DataType="positiveInteger", Order=0)]
        [S.XmlElementAttribute("typStavbyKod", typeof(string), DataType="positiveInteger", Order=0)]
        [S.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public string[] Items { get; set; }
        [S.XmlElementAttribute("ItemsElementName", Order=1)] [S.XmlIgnoreAttribute()]
        public ItemsChoiceType8[] ItemsElementName { get; set; }
        [S.XmlElementAttribute(Order=2)] public System.DateTime datumK { get; set; }
        [S.XmlIgnoreAttribute()] public bool datumKSpecified { get; set; }
        [S.XmlElementAttribute(Order=3)] public FormatSestavyType format { get; set; }
        [S.XmlElementAttribute(Order=4)] public AnoNeType pripojitXML { get; set; }
        [S.XmlIgnoreAttribute()] public bool pripojitXMLSpecified { get; set; }
        [S.XmlElementAttribute("cisloJednaci", typeof(string), Order=5)]
        [S.XmlElementAttribute("overovaciDolozka", typeof(AnoNeType), Order=5)]
        [S.XmlElementAttribute("poradoveCislo", typeof(string), Order=5)]
        [S.XmlElementAttribute("ucelKod", typeof(string), DataType="positiveInteger", Order=5)]
        [S.XmlChoiceIdentifierAttribute("Items1ElementName")]
        public object[] Items1 { get; set; }
        [S.XmlElementAttribute("Items1ElementName", Order=6)] [S.XmlIgnoreAttribute()]
        public Items1ChoiceType3[] Items1ElementName { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [S.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9")]
    public partial class GenerujInfoOJednotkachRequestType {
        [S.XmlElementAttribute("castObceKod", typeof(string), DataType="positiveInteger", Order=0)]
        [S.XmlElementAttribute("cisloDomovni", typeof(string), DataType="positiveInteger", Order=0)]
        [S.XmlElementAttribute("cisloJednotky", typeof(string), DataType="positiveInteger", Order=0)]
        [S.XmlElementAttribute("jednotkaId", typeof(string), DataType="positiveInteger", Order=0)]
        [S.XmlElementAttribute("typStavbyKod", typeof(string), DataType="positiveInteger", Order=0)]
        [S.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public string[] Items { get; set; }
        [S.XmlElementAttribute("ItemsElementName", Order=1)] [S.XmlIgnoreAttribute()]
        public ItemsChoiceType5[] ItemsElementName { get; set; }
        [S.XmlElementAttribute(Order=2)] public FormatSestavyType format { get; set; }
        [S.XmlElementAttribute("cisloJednaci", typeof(string), Order=3)]
        [S.XmlElementAttribute("overovaciDolozka", typeof(AnoNeType), Order=3)]
        [S.XmlElementAttribute("poradoveCislo", typeof(string), Order=3)]
        [S.XmlElementAttribute("ucelKod", typeof(string), DataType="positiveInteger", Order=3)]
        [S.XmlChoiceIdentifierAttribute("Items1ElementName")]
        public object[] Items1 { get; set; }
        [S.XmlElementAttribute("Items1ElementName", Order=4)] [S.XmlIgnoreAttribute()]
        public Items1ChoiceType1[] Items1ElementName { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [S.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9")]
    public partial class GenerujCenoveUdajeDleRizeniRequestType {
        [S.XmlElementAttribute("rizeniCislo", typeof(string), Order=0)]
        [S.XmlElementAttribute("rizeniId", typeof(string), DataType="positiveInteger", Order=0)]
        [S.XmlChoiceIdentifierAttribute("ItemElementName")]
        public string Item { get; set; }
        [S.XmlElementAttribute(Order=1)] [S.XmlIgnoreAttribute()] public ItemChoiceType ItemElementName { get; set; }
        [S.XmlElementAttribute(Order=2)] public FormatSestavyType format { get; set; }
        [S.XmlElementAttribute("cisloJednaci", typeof(string), Order=3)]
        [S.XmlElementAttribute("overovaciDolozka", typeof(AnoNeType), Order=3)]
        [S.XmlElementAttribute("poradoveCislo", typeof(string), Order=3)]
        [S.XmlElementAttribute("ucelKod", typeof(string), DataType="positiveInteger", Order=3)]
        [S.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items { get; set; }
        [S.XmlElementAttribute("ItemsElementName", Order=4)] [S.XmlIgnoreAttribute()]
        public ItemsChoiceType1[] ItemsElementName { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [S.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9")]
    public partial class GenerujInfoORizeniRequestType {
        [S.XmlElementAttribute("rizeniCislo", typeof(string), Order=0)]
        [S.XmlElementAttribute("rizeniId", typeof(string), DataType="positiveInteger", Order=0)]
        [S.XmlChoiceIdentifierAttribute("ItemElementName")]
        public string Item { get; set; }
        [S.XmlElementAttribute(Order=1)] [S.XmlIgnoreAttribute()] public ItemChoiceType1 ItemElementName { get; set; }
        [S.XmlElementAttribute(Order=2)] public FormatSestavyType format { get; set; }
        [S.XmlElementAttribute("cisloJednaci", typeof(string), Order=3)]
        [S.XmlElementAttribute("overovaciDolozka", typeof(AnoNeType), Order=3)]
        [S.XmlElementAttribute("poradoveCislo", typeof(string), Order=3)]
        [S.XmlElementAttribute("ucelKod", typeof(string), DataType="positiveInteger", Order=3)]
        [S.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items { get; set; }
        [S.XmlElementAttribute("ItemsElementName", Order=4)] [S.XmlIgnoreAttribute()]
        public ItemsChoiceType7[] ItemsElementName { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [S.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9")]
    public partial class GenerujCenoveUdajeDleKuRequestType {
        [S.XmlElementAttribute(DataType="positiveInteger", Order=0)] public string katastrUzemiKod { get; set; }
        [S.XmlElementAttribute(Order=1)] public FormatSestavyType format { get; set; }
        [S.XmlElementAttribute("cisloJednaci", typeof(string), Order=2)]
        [S.XmlElementAttribute("overovaciDolozka", typeof(AnoNeType), Order=2)]
        [S.XmlElementAttribute("poradoveCislo", typeof(string), Order=2)]
        [S.XmlElementAttribute("ucelKod", typeof(string), DataType="positiveInteger", Order=2)]
        [S.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items { get; set; }
        [S.XmlElementAttribute("ItemsElementName", Order=3)] [S.XmlIgnoreAttribute()]
        public ItemsChoiceType2[] ItemsElementName { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [S.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9")]
    public partial class GenerujEvidenciPravProOsobuRequestType {
        [S.XmlElementAttribute(DataType="positiveInteger", Order=0)] public string osId { get; set; }
        [S.XmlElementAttribute(Order=1)] public FormatSestavyType format { get; set; }
        [S.XmlElementAttribute("cisloJednaci", typeof(string), Order=2)]
        [S.XmlElementAttribute("overovaciDolozka", typeof(AnoNeType), Order=2)]
        [S.XmlElementAttribute("poradoveCislo", typeof(string), Order=2)]
        [S.XmlElementAttribute("ucelKod", typeof(string), DataType="positiveInteger", Order=2)]
        [S.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items { get; set; }
        [S.XmlElementAttribute("ItemsElementName", Order=3)] [S.XmlIgnoreAttribute()]
        public ItemsChoiceType3[] ItemsElementName { get; set; }
    }

    /// <summary>What every "sestavy" operation answers: the reports it concerns, or the server's messages.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [S.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9")]
    public partial class GenerujSestavuResponseType {
        [S.XmlArrayAttribute(Order=0)] [S.XmlArrayItemAttribute("report", IsNullable=false)]
        public ReportType[] reportList { get; set; }
        [S.XmlArrayAttribute(Order=1)] [S.XmlArrayItemAttribute("zprava", IsNullable=false)]
        public ZpravaServeruType[] vysledek { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [S.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9")]
    public partial class ReportType {
        [S.XmlElementAttribute(DataType="positiveInteger", Order=0)] public string id { get; set; }
        [S.XmlElementAttribute(Order=1)] public ReportStavType stav { get; set; }
        [S.XmlElementAttribute(DataType="base64Binary", Order=2)] public byte[] souborSestavy { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [S.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/baseTypes/v2.9")]
    public partial class ZpravaServeruType {
        [S.XmlAttributeAttribute()] public ZpravaServeruTypeType type { get; set; }
        [S.XmlIgnoreAttribute()] public bool typeSpecified { get; set; }
        [S.XmlTextAttribute()] public string Value { get; set; }
    }

    // Message contracts: one body part each, the request type under the operation's element.
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class generujCenoveUdajeDleNemovitostiRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GenerujCenoveUdajeDleNemovitostiRequest", Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", Order=0)]
        public GenerujCenoveUdajeDleNemovitostiRequestType GenerujCenoveUdajeDleNemovitostiRequest1;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class generujCenoveUdajeDleRizeniRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GenerujCenoveUdajeDleRizeniRequest", Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", Order=0)]
        public GenerujCenoveUdajeDleRizeniRequestType GenerujCenoveUdajeDleRizeniRequest1;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class generujCenoveUdajeDleKuRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GenerujCenoveUdajeDleKuRequest", Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", Order=0)]
        public GenerujCenoveUdajeDleKuRequestType GenerujCenoveUdajeDleKuRequest1;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class generujEvidenciPravProOsobuRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GenerujEvidenciPravProOsobuRequest", Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", Order=0)]
        public GenerujEvidenciPravProOsobuRequestType GenerujEvidenciPravProOsobuRequest1;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class generujInfoOBodechRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GenerujInfoOBodechRequest", Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", Order=0)]
        public GenerujInfoOBodechRequestType GenerujInfoOBodechRequest1;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class generujInfoOJednotkachRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GenerujInfoOJednotkachRequest", Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", Order=0)]
        public GenerujInfoOJednotkachRequestType GenerujInfoOJednotkachRequest1;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class generujInfoOParcelachRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GenerujInfoOParcelachRequest", Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", Order=0)]
        public GenerujInfoOParcelachRequestType GenerujInfoOParcelachRequest1;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class generujInfoORizeniRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GenerujInfoORizeniRequest", Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", Order=0)]
        public GenerujInfoORizeniRequestType GenerujInfoORizeniRequest1;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class generujInfoOStavbachRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GenerujInfoOStavbachRequest", Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", Order=0)]
        public GenerujInfoOStavbachRequestType GenerujInfoOStavbachRequest1;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class generujLVRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GenerujLVRequest", Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", Order=0)]
        public GenerujLVRequestType GenerujLVRequest1;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class generujLVPresOSRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GenerujLVPresOSRequest", Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", Order=0)]
        public GenerujLVPresOSRequestType GenerujLVPresOSRequest1;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class generujLVPresObjektyRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GenerujLVPresObjektyRequest", Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", Order=0)]
        public GenerujLVPresObjektyRequestType GenerujLVPresObjektyRequest1;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class generujLVZjednoduseneRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GenerujLVZjednoduseneRequest", Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", Order=0)]
        public GenerujLVZjednoduseneRequestType GenerujLVZjednoduseneRequest1;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class generujMapuRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GenerujMapuRequest", Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", Order=0)]
        public GenerujMapuRequestType GenerujMapuRequest1;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class generujPrehledVlastnictviRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GenerujPrehledVlastnictviRequest", Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", Order=0)]
        public GenerujPrehledVlastnictviRequestType GenerujPrehledVlastnictviRequest1;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class seznamSestavRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SeznamSestavRequest", Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", Order=0)]
        public SeznamSestavRequestType SeznamSestavRequest1;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class smazSestavuRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SmazSestavuRequest", Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", Order=0)]
        public SmazSestavuRequestType SmazSestavuRequest1;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class vratSestavuRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="VratSestavuRequest", Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", Order=0)]
        public VratSestavuRequestType VratSestavuRequest1;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class vypisUctuRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="VypisUctuRequest", Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", Order=0)]
        public VypisUctuRequestType VypisUctuRequest1;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class generujInfoOPravuStavbyRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GenerujInfoOPravuStavbyRequest", Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", Order=0)]
        public GenerujInfoOPravuStavbyRequestType GenerujInfoOPravuStavbyRequest1;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class generujVystupZeSbirkyListinRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GenerujVystupZeSbirkyListinRequest", Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", Order=0)]
        public GenerujVystupZeSbirkyListinRequestType GenerujVystupZeSbirkyListinRequest1;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class generujCenoveUdajeDleNemovitostiResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", Order=0)]
        public GenerujSestavuResponseType GenerujSestavuResponse;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class generujInfoOPravuStavbyResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", Order=0)]
        public GenerujSestavuResponseType GenerujSestavuResponse;
    }
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class generujVystupZeSbirkyListinResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9", Order=0)]
        public GenerujSestavuResponseType GenerujSestavuResponse;
    }

    public interface sestavyChannel : sestavy, System.ServiceModel.IClientChannel {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class sestavyClient : System.ServiceModel.ClientBase<sestavy>, sestavy {
        public sestavyClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : base(binding, remoteAddress) {
        }

        generujCenoveUdajeDleNemovitostiResponse sestavy.generujCenoveUdajeDleNemovitosti(generujCenoveUdajeDleNemovitostiRequest request) => Channel.generujCenoveUdajeDleNemovitosti(request);
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujCenoveUdajeDleNemovitostiAsync(generujCenoveUdajeDleNemovitostiRequest request) => Channel.generujCenoveUdajeDleNemovitostiAsync(request);

        generujCenoveUdajeDleNemovitostiResponse sestavy.generujCenoveUdajeDleRizeni(generujCenoveUdajeDleRizeniRequest request) => Channel.generujCenoveUdajeDleRizeni(request);
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujCenoveUdajeDleRizeniAsync(generujCenoveUdajeDleRizeniRequest request) => Channel.generujCenoveUdajeDleRizeniAsync(request);

        generujCenoveUdajeDleNemovitostiResponse sestavy.generujCenoveUdajeDleKu(generujCenoveUdajeDleKuRequest request) => Channel.generujCenoveUdajeDleKu(request);
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujCenoveUdajeDleKuAsync(generujCenoveUdajeDleKuRequest request) => Channel.generujCenoveUdajeDleKuAsync(request);

        generujCenoveUdajeDleNemovitostiResponse sestavy.generujEvidenciPravProOsobu(generujEvidenciPravProOsobuRequest request) => Channel.generujEvidenciPravProOsobu(request);
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujEvidenciPravProOsobuAsync(generujEvidenciPravProOsobuRequest request) => Channel.generujEvidenciPravProOsobuAsync(request);

        generujCenoveUdajeDleNemovitostiResponse sestavy.generujInfoOBodech(generujInfoOBodechRequest request) => Channel.generujInfoOBodech(request);
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujInfoOBodechAsync(generujInfoOBodechRequest request) => Channel.generujInfoOBodechAsync(request);
        public GenerujSestavuResponseType generujInfoOBodech(GenerujInfoOBodechRequestType request) => ((sestavy)this).generujInfoOBodech(new generujInfoOBodechRequest { GenerujInfoOBodechRequest1 = request }).GenerujSestavuResponse;

        generujCenoveUdajeDleNemovitostiResponse sestavy.generujInfoOJednotkach(generujInfoOJednotkachRequest request) => Channel.generujInfoOJednotkach(request);
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujInfoOJednotkachAsync(generujInfoOJednotkachRequest request) => Channel.generujInfoOJednotkachAsync(request);

        generujCenoveUdajeDleNemovitostiResponse sestavy.generujInfoOParcelach(generujInfoOParcelachRequest request) => Channel.generujInfoOParcelach(request);
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujInfoOParcelachAsync(generujInfoOParcelachRequest request) => Channel.generujInfoOParcelachAsync(request);
        public GenerujSestavuResponseType generujInfoOParcelach(GenerujInfoOParcelachRequestType request) => ((sestavy)this).generujInfoOParcelach(new generujInfoOParcelachRequest { GenerujInfoOParcelachRequest1 = request }).GenerujSestavuResponse;

        generujCenoveUdajeDleNemovitostiResponse sestavy.generujInfoORizeni(generujInfoORizeniRequest request) => Channel.generujInfoORizeni(request);
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujInfoORizeniAsync(generujInfoORizeniRequest request) => Channel.generujInfoORizeniAsync(request);

        generujCenoveUdajeDleNemovitostiResponse sestavy.generujInfoOStavbach(generujInfoOStavbachRequest request) => Channel.generujInfoOStavbach(request);
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujInfoOStavbachAsync(generujInfoOStavbachRequest request) => Channel.generujInfoOStavbachAsync(request);
        public GenerujSestavuResponseType generujInfoOStavbach(GenerujInfoOStavbachRequestType request) => ((sestavy)this).generujInfoOStavbach(new generujInfoOStavbachRequest { GenerujInfoOStavbachRequest1 = request }).GenerujSestavuResponse;

        generujCenoveUdajeDleNemovitostiResponse sestavy.generujLV(generujLVRequest request) => Channel.generujLV(request);
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujLVAsync(generujLVRequest request) => Channel.generujLVAsync(request);

        generujCenoveUdajeDleNemovitostiResponse sestavy.generujLVPresOS(generujLVPresOSRequest request) => Channel.generujLVPresOS(request);
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujLVPresOSAsync(generujLVPresOSRequest request) => Channel.generujLVPresOSAsync(request);

        generujCenoveUdajeDleNemovitostiResponse sestavy.generujLVPresObjekty(generujLVPresObjektyRequest request) => Channel.generujLVPresObjekty(request);
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujLVPresObjektyAsync(generujLVPresObjektyRequest request) => Channel.generujLVPresObjektyAsync(request);

        generujCenoveUdajeDleNemovitostiResponse sestavy.generujLVZjednodusene(generujLVZjednoduseneRequest request) => Channel.generujLVZjednodusene(request);
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujLVZjednoduseneAsync(generujLVZjednoduseneRequest request) => Channel.generujLVZjednoduseneAsync(request);

        generujCenoveUdajeDleNemovitostiResponse sestavy.generujMapu(generujMapuRequest request) => Channel.generujMapu(request);
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujMapuAsync(generujMapuRequest request) => Channel.generujMapuAsync(request);

        generujCenoveUdajeDleNemovitostiResponse sestavy.generujPrehledVlastnictvi(generujPrehledVlastnictviRequest request) => Channel.generujPrehledVlastnictvi(request);
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujPrehledVlastnictviAsync(generujPrehledVlastnictviRequest request) => Channel.generujPrehledVlastnictviAsync(request);

        generujCenoveUdajeDleNemovitostiResponse sestavy.seznamSestav(seznamSestavRequest request) => Channel.seznamSestav(request);
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.seznamSestavAsync(seznamSestavRequest request) => Channel.seznamSestavAsync(request);
        public GenerujSestavuResponseType seznamSestav(SeznamSestavRequestType request) => ((sestavy)this).seznamSestav(new seznamSestavRequest { SeznamSestavRequest1 = request }).GenerujSestavuResponse;

        generujCenoveUdajeDleNemovitostiResponse sestavy.smazSestavu(smazSestavuRequest request) => Channel.smazSestavu(request);
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.smazSestavuAsync(smazSestavuRequest request) => Channel.smazSestavuAsync(request);
        public GenerujSestavuResponseType smazSestavu(SmazSestavuRequestType request) => ((sestavy)this).smazSestavu(new smazSestavuRequest { SmazSestavuRequest1 = request }).GenerujSestavuResponse;

        generujCenoveUdajeDleNemovitostiResponse sestavy.vratSestavu(vratSestavuRequest request) => Channel.vratSestavu(request);
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.vratSestavuAsync(vratSestavuRequest request) => Channel.vratSestavuAsync(request);
        public GenerujSestavuResponseType vratSestavu(VratSestavuRequestType request) => ((sestavy)this).vratSestavu(new vratSestavuRequest { VratSestavuRequest1 = request }).GenerujSestavuResponse;

        generujCenoveUdajeDleNemovitostiResponse sestavy.vypisUctu(vypisUctuRequest request) => Channel.vypisUctu(request);
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.vypisUctuAsync(vypisUctuRequest request) => Channel.vypisUctuAsync(request);

        generujInfoOPravuStavbyResponse sestavy.generujInfoOPravuStavby(generujInfoOPravuStavbyRequest request) => Channel.generujInfoOPravuStavby(request);
        System.Threading.Tasks.Task<generujInfoOPravuStavbyResponse> sestavy.generujInfoOPravuStavbyAsync(generujInfoOPravuStavbyRequest request) => Channel.generujInfoOPravuStavbyAsync(request);

        generujVystupZeSbirkyListinResponse sestavy.generujVystupZeSbirkyListin(generujVystupZeSbirkyListinRequest request) => Channel.generujVystupZeSbirkyListin(request);
        System.Threading.Tasks.Task<generujVystupZeSbirkyListinResponse> sestavy.generujVystupZeSbirkyListinAsync(generujVystupZeSbirkyListinRequest request) => Channel.generujVystupZeSbirkyListinAsync(request);
    }
}
