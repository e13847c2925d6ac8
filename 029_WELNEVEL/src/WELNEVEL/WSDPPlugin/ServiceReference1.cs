namespace WELNEVEL.WSDPPlugin {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9")]
    public partial class GenerujCenoveUdajeDleNemovitostiRequestType {
        
        private TypSeznamuObjektuType seznamObjektuTypField;
        
        private string[] seznamObjektuField;
        
        private System.DateTime datumKField;
        
        private bool datumKFieldSpecified;
        
        private FormatSestavyType formatField;
        
        private AnoNeType pripojitXMLField;
        
        private bool pripojitXMLFieldSpecified;
        
        private object[] itemsField;
        
        private ItemsChoiceType[] itemsElementNameField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public TypSeznamuObjektuType seznamObjektuTyp {
            get {
                return this.seznamObjektuTypField;
            }
            set {
                this.seznamObjektuTypField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("seznamObjektu", DataType="positiveInteger", Order=1)]
        public string[] seznamObjektu {
            get {
                return this.seznamObjektuField;
            }
            set {
                this.seznamObjektuField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public System.DateTime datumK {
            get {
                return this.datumKField;
            }
            set {
                this.datumKField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool datumKSpecified {
            get {
                return this.datumKFieldSpecified;
            }
            set {
                this.datumKFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public FormatSestavyType format {
            get {
                return this.formatField;
            }
            set {
                this.formatField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public AnoNeType pripojitXML {
            get {
                return this.pripojitXMLField;
            }
            set {
                this.pripojitXMLField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool pripojitXMLSpecified {
            get {
                return this.pripojitXMLFieldSpecified;
            }
            set {
                this.pripojitXMLFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("cisloJednaci", typeof(string), Order=5)]
        [System.Xml.Serialization.XmlElementAttribute("overovaciDolozka", typeof(AnoNeType), Order=5)]
        [System.Xml.Serialization.XmlElementAttribute("poradoveCislo", typeof(string), Order=5)]
        [System.Xml.Serialization.XmlElementAttribute("ucelKod", typeof(string), DataType="positiveInteger", Order=5)]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName", Order=6)]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9")]
    public partial class GenerujVystupZeSbirkyListinRequestType {
        
        private string listinaIdField;
        
        private object[] itemsField;
        
        private ItemsChoiceType16[] itemsElementNameField;

        [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger", Order=0)]
        public string listinaId {
            get {
                return this.listinaIdField;
            }
            set {
                this.listinaIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("cisloJednaci", typeof(string), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("overovaciDolozka", typeof(AnoNeType), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("poradoveCislo", typeof(string), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ucelKod", typeof(string), DataType="positiveInteger", Order=1)]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName", Order=2)]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType16[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9")]
    public partial class GenerujInfoOPravuStavbyRequestType {
        
        private string pravoStavbyIdField;
        
        private System.DateTime datumKField;
        
        private bool datumKFieldSpecified;
        
        private FormatSestavyType formatField;
        
        private AnoNeType pripojitXMLField;
        
        private bool pripojitXMLFieldSpecified;
        
        private object[] itemsField;
        
        private ItemsChoiceType15[] itemsElementNameField;

        [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger", Order=0)]
        public string pravoStavbyId {
            get {
                return this.pravoStavbyIdField;
            }
            set {
                this.pravoStavbyIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public System.DateTime datumK {
            get {
                return this.datumKField;
            }
            set {
                this.datumKField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool datumKSpecified {
            get {
                return this.datumKFieldSpecified;
            }
            set {
                this.datumKFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public FormatSestavyType format {
            get {
                return this.formatField;
            }
            set {
                this.formatField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public AnoNeType pripojitXML {
            get {
                return this.pripojitXMLField;
            }
            set {
                this.pripojitXMLField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool pripojitXMLSpecified {
            get {
                return this.pripojitXMLFieldSpecified;
            }
            set {
                this.pripojitXMLFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("cisloJednaci", typeof(string), Order=4)]
        [System.Xml.Serialization.XmlElementAttribute("overovaciDolozka", typeof(AnoNeType), Order=4)]
        [System.Xml.Serialization.XmlElementAttribute("poradoveCislo", typeof(string), Order=4)]
        [System.Xml.Serialization.XmlElementAttribute("ucelKod", typeof(string), DataType="positiveInteger", Order=4)]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName", Order=5)]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType15[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9")]
    public partial class VypisUctuRequestType {
        
        private System.DateTime datumOdField;
        
        private System.DateTime datumDoField;
        
        private bool datumDoFieldSpecified;
        
        private FormatSestavyType formatField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public System.DateTime datumOd {
            get {
                return this.datumOdField;
            }
            set {
                this.datumOdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public System.DateTime datumDo {
            get {
                return this.datumDoField;
            }
            set {
                this.datumDoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool datumDoSpecified {
            get {
                return this.datumDoFieldSpecified;
            }
            set {
                this.datumDoFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public FormatSestavyType format {
            get {
                return this.formatField;
            }
            set {
                this.formatField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9")]
    public partial class VratSestavuRequestType {
        
        private string idSestavyField;

        [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger", Order=0)]
        public string idSestavy {
            get {
                return this.idSestavyField;
            }
            set {
                this.idSestavyField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9")]
    public partial class SmazSestavuRequestType {
        
        private string idSestavyField;

        [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger", Order=0)]
        public string idSestavy {
            get {
                return this.idSestavyField;
            }
            set {
                this.idSestavyField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9")]
    public partial class SeznamSestavRequestType {
        
        private string idSestavyField;

        [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger", Order=0)]
        public string idSestavy {
            get {
                return this.idSestavyField;
            }
            set {
                this.idSestavyField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9")]
    public partial class GenerujPrehledVlastnictviRequestType {
        
        private string osIdField;
        
        private string itemField;
        
        private ItemChoiceType2 itemElementNameField;
        
        private string typPravnihoVztahuKodField;
        
        private System.DateTime datumKField;
        
        private bool datumKFieldSpecified;
        
        private FormatSestavyType formatField;
        
        private AnoNeType pripojitXMLField;
        
        private bool pripojitXMLFieldSpecified;
        
        private object[] itemsField;
        
        private ItemsChoiceType14[] itemsElementNameField;

        [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger", Order=0)]
        public string osId {
            get {
                return this.osIdField;
            }
            set {
                this.osIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("krajKod", typeof(string), DataType="positiveInteger", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("obecKod", typeof(string), DataType="positiveInteger", Order=1)]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public string Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType2 ItemElementName {
            get {
                return this.itemElementNameField;
            }
            set {
                this.itemElementNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string typPravnihoVztahuKod {
            get {
                return this.typPravnihoVztahuKodField;
            }
            set {
                this.typPravnihoVztahuKodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public System.DateTime datumK {
            get {
                return this.datumKField;
            }
            set {
                this.datumKField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool datumKSpecified {
            get {
                return this.datumKFieldSpecified;
            }
            set {
                this.datumKFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public FormatSestavyType format {
            get {
                return this.formatField;
            }
            set {
                this.formatField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public AnoNeType pripojitXML {
            get {
                return this.pripojitXMLField;
            }
            set {
                this.pripojitXMLField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool pripojitXMLSpecified {
            get {
                return this.pripojitXMLFieldSpecified;
            }
            set {
                this.pripojitXMLFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("cisloJednaci", typeof(string), Order=7)]
        [System.Xml.Serialization.XmlElementAttribute("overovaciDolozka", typeof(AnoNeType), Order=7)]
        [System.Xml.Serialization.XmlElementAttribute("poradoveCislo", typeof(string), Order=7)]
        [System.Xml.Serialization.XmlElementAttribute("ucelKod", typeof(string), DataType="positiveInteger", Order=7)]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName", Order=8)]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType14[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9")]
    public partial class GenerujMapuRequestType {
        
        private object[] itemsField;
        
        private ItemsChoiceType13[] itemsElementNameField;
        
        private MapaFormatPapiruType formatPapiruField;
        
        private AnoNeType orientaceNaSirkuField;
        
        private MapaMeritkoType meritkoMapyField;
        
        private AnoNeType vecnaBremenaField;
        
        private FormatSestavyType formatField;
        
        private AnoNeType pripojitXMLField;
        
        private bool pripojitXMLFieldSpecified;
        
        private object[] items1Field;
        
        private Items1ChoiceType4[] items1ElementNameField;

        [System.Xml.Serialization.XmlElementAttribute("parcelaId", typeof(string), DataType="positiveInteger", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("souradniceX", typeof(decimal), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("souradniceY", typeof(decimal), Order=0)]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName", Order=1)]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType13[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public MapaFormatPapiruType formatPapiru {
            get {
                return this.formatPapiruField;
            }
            set {
                this.formatPapiruField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public AnoNeType orientaceNaSirku {
            get {
                return this.orientaceNaSirkuField;
            }
            set {
                this.orientaceNaSirkuField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public MapaMeritkoType meritkoMapy {
            get {
                return this.meritkoMapyField;
            }
            set {
                this.meritkoMapyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public AnoNeType vecnaBremena {
            get {
                return this.vecnaBremenaField;
            }
            set {
                this.vecnaBremenaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public FormatSestavyType format {
            get {
                return this.formatField;
            }
            set {
                this.formatField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public AnoNeType pripojitXML {
            get {
                return this.pripojitXMLField;
            }
            set {
                this.pripojitXMLField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool pripojitXMLSpecified {
            get {
                return this.pripojitXMLFieldSpecified;
            }
            set {
                this.pripojitXMLFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("cisloJednaci", typeof(string), Order=8)]
        [System.Xml.Serialization.XmlElementAttribute("overovaciDolozka", typeof(AnoNeType), Order=8)]
        [System.Xml.Serialization.XmlElementAttribute("poradoveCislo", typeof(string), Order=8)]
        [System.Xml.Serialization.XmlElementAttribute("ucelKod", typeof(string), DataType="positiveInteger", Order=8)]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("Items1ElementName")]
        public object[] Items1 {
            get {
                return this.items1Field;
            }
            set {
                this.items1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Items1ElementName", Order=9)]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public Items1ChoiceType4[] Items1ElementName {
            get {
                return this.items1ElementNameField;
            }
            set {
                this.items1ElementNameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9")]
    public partial class GenerujLVZjednoduseneRequestType {
        
        private string katastrUzemiKodField;
        
        private string lvCisloField;
        
        private System.DateTime datumKField;
        
        private bool datumKFieldSpecified;
        
        private FormatSestavyType formatField;
        
        private AnoNeType pripojitXMLField;
        
        private bool pripojitXMLFieldSpecified;
        
        private object[] itemsField;
        
        private ItemsChoiceType12[] itemsElementNameField;

        [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger", Order=0)]
        public string katastrUzemiKod {
            get {
                return this.katastrUzemiKodField;
            }
            set {
                this.katastrUzemiKodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger", Order=1)]
        public string lvCislo {
            get {
                return this.lvCisloField;
            }
            set {
                this.lvCisloField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public System.DateTime datumK {
            get {
                return this.datumKField;
            }
            set {
                this.datumKField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool datumKSpecified {
            get {
                return this.datumKFieldSpecified;
            }
            set {
                this.datumKFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public FormatSestavyType format {
            get {
                return this.formatField;
            }
            set {
                this.formatField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public AnoNeType pripojitXML {
            get {
                return this.pripojitXMLField;
            }
            set {
                this.pripojitXMLField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool pripojitXMLSpecified {
            get {
                return this.pripojitXMLFieldSpecified;
            }
            set {
                this.pripojitXMLFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("cisloJednaci", typeof(string), Order=5)]
        [System.Xml.Serialization.XmlElementAttribute("overovaciDolozka", typeof(AnoNeType), Order=5)]
        [System.Xml.Serialization.XmlElementAttribute("poradoveCislo", typeof(string), Order=5)]
        [System.Xml.Serialization.XmlElementAttribute("ucelKod", typeof(string), DataType="positiveInteger", Order=5)]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName", Order=6)]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType12[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9")]
    public partial class GenerujLVPresObjektyRequestType {
        
        private TypSeznamuObjektuType seznamuObjektuTypField;
        
        private string[] seznamObjektuField;
        
        private AnoNeType castecnyVypisField;
        
        private System.DateTime datumKField;
        
        private bool datumKFieldSpecified;
        
        private FormatSestavyType formatField;
        
        private AnoNeType pripojitXMLField;
        
        private bool pripojitXMLFieldSpecified;
        
        private object[] itemsField;
        
        private ItemsChoiceType11[] itemsElementNameField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public TypSeznamuObjektuType seznamuObjektuTyp {
            get {
                return this.seznamuObjektuTypField;
            }
            set {
                this.seznamuObjektuTypField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("seznamObjektu", DataType="positiveInteger", Order=1)]
        public string[] seznamObjektu {
            get {
                return this.seznamObjektuField;
            }
            set {
                this.seznamObjektuField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public AnoNeType castecnyVypis {
            get {
                return this.castecnyVypisField;
            }
            set {
                this.castecnyVypisField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public System.DateTime datumK {
            get {
                return this.datumKField;
            }
            set {
                this.datumKField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool datumKSpecified {
            get {
                return this.datumKFieldSpecified;
            }
            set {
                this.datumKFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public FormatSestavyType format {
            get {
                return this.formatField;
            }
            set {
                this.formatField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public AnoNeType pripojitXML {
            get {
                return this.pripojitXMLField;
            }
            set {
                this.pripojitXMLField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool pripojitXMLSpecified {
            get {
                return this.pripojitXMLFieldSpecified;
            }
            set {
                this.pripojitXMLFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("cisloJednaci", typeof(string), Order=6)]
        [System.Xml.Serialization.XmlElementAttribute("overovaciDolozka", typeof(AnoNeType), Order=6)]
        [System.Xml.Serialization.XmlElementAttribute("poradoveCislo", typeof(string), Order=6)]
        [System.Xml.Serialization.XmlElementAttribute("ucelKod", typeof(string), DataType="positiveInteger", Order=6)]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName", Order=7)]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType11[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9")]
    public partial class GenerujLVPresOSRequestType {
        
        private string katastrUzemiKodField;
        
        private string osIdField;
        
        private System.DateTime datumKField;
        
        private bool datumKFieldSpecified;
        
        private FormatSestavyType formatField;
        
        private AnoNeType pripojitXMLField;
        
        private bool pripojitXMLFieldSpecified;
        
        private object[] itemsField;
        
        private ItemsChoiceType10[] itemsElementNameField;

        [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger", Order=0)]
        public string katastrUzemiKod {
            get {
                return this.katastrUzemiKodField;
            }
            set {
                this.katastrUzemiKodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger", Order=1)]
        public string osId {
            get {
                return this.osIdField;
            }
            set {
                this.osIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public System.DateTime datumK {
            get {
                return this.datumKField;
            }
            set {
                this.datumKField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool datumKSpecified {
            get {
                return this.datumKFieldSpecified;
            }
            set {
                this.datumKFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public FormatSestavyType format {
            get {
                return this.formatField;
            }
            set {
                this.formatField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public AnoNeType pripojitXML {
            get {
                return this.pripojitXMLField;
            }
            set {
                this.pripojitXMLField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool pripojitXMLSpecified {
            get {
                return this.pripojitXMLFieldSpecified;
            }
            set {
                this.pripojitXMLFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("cisloJednaci", typeof(string), Order=5)]
        [System.Xml.Serialization.XmlElementAttribute("overovaciDolozka", typeof(AnoNeType), Order=5)]
        [System.Xml.Serialization.XmlElementAttribute("poradoveCislo", typeof(string), Order=5)]
        [System.Xml.Serialization.XmlElementAttribute("ucelKod", typeof(string), DataType="positiveInteger", Order=5)]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName", Order=6)]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType10[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://katastr.cuzk.cz/sestavy/types/v2.9")]
    public partial class GenerujLVRequestType {
        
        private string lvIdField;
        
        private System.DateTime datumKField;
        
        private bool datumKFieldSpecified;
        
        private FormatSestavyType formatField;
        
        private AnoNeType pripojitXMLField;
        
        private bool pripojitXMLFieldSpecified;
        
        private object[] itemsField;
        
        private ItemsChoiceType9[] itemsElementNameField;

        [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger", Order=0)]
        public string lvId {
            get {
                return this.lvIdField;
            }
            set {
                this.lvIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public System.DateTime datumK {
            get {
                return this.datumKField;
            }
            set {
                this.datumKField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool datumKSpecified {
            get {
                return this.datumKFieldSpecified;
            }
            set {
                this.datumKFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public FormatSestavyType format {
            get {
                return this.formatField;
            }
            set {
                this.formatField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public AnoNeType pripojitXML {
            get {
                return this.pripojitXMLField;
            }
            set {
                this.pripojitXMLField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool pripojitXMLSpecified {
            get {
                return this.pripojitXMLFieldSpecified;
            }
            set {
                this.pripojitXMLFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("cisloJednaci", typeof(string), Order=4)]
        [System.Xml.Serialization.XmlElementAttribute("overovaciDolozka", typeof(AnoNeType), Order=4)]
        [System.Xml.Serialization.XmlElementAttribute("poradoveCislo", typeof(string), Order=4)]
        [System.Xml.Serialization.XmlElementAttribute("ucelKod", typeof(string), DataType="positiveInteger", Order=4)]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName", Order=5)]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType9[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
            }
        }
    }
}
