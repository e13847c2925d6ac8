namespace GisPublicContracts.IntegrationDTOs.ZpvDTO {
    using System.Xml.Serialization;
    using GisPublicContracts.IntegrationDTOs.GeneralDTO;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.contracts.example/XSD/Gis/ZpvDTO.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.contracts.example/XSD/Gis/ZpvDTO.xsd", IsNullable=true)]
    public class ZpvFeature : DynamicFeature {
        
        private int kcZdrojPvField;
        
        private string ncZdrojPvField;
        
        private int vydatnostField;
        
        private bool vydatnostFieldSpecified;
        
        private string vydatnostVyznamField;
        
        private string nastupniPlochaField;
        
        private string iZdrojPvField;
        
        private string nZdrojPvField;
        
        private int tlakField;
        
        private bool tlakFieldSpecified;
        
        private bool dostupnostField;
        
        private bool garantovanyField;
        
        private string adresaField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="KcZdrojPv")]
        public int KcZdrojPv {
            get {
                return this.kcZdrojPvField;
            }
            set {
                this.kcZdrojPvField = value;
                this.RaisePropertyChanged("KcZdrojPv");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="NcZdrojPv")]
        public string NcZdrojPv {
            get {
                return this.ncZdrojPvField;
            }
            set {
                this.ncZdrojPvField = value;
                this.RaisePropertyChanged("NcZdrojPv");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Vydatnost")]
        public int Vydatnost {
            get {
                return this.vydatnostField;
            }
            set {
                this.vydatnostField = value;
                this.RaisePropertyChanged("Vydatnost");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VydatnostSpecified {
            get {
                return this.vydatnostFieldSpecified;
            }
            set {
                this.vydatnostFieldSpecified = value;
                this.RaisePropertyChanged("VydatnostSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="VydatnostVyznam")]
        public string VydatnostVyznam {
            get {
                return this.vydatnostVyznamField;
            }
            set {
                this.vydatnostVyznamField = value;
                this.RaisePropertyChanged("VydatnostVyznam");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="NastupniPlocha")]
        public string NastupniPlocha {
            get {
                return this.nastupniPlochaField;
            }
            set {
                this.nastupniPlochaField = value;
                this.RaisePropertyChanged("NastupniPlocha");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="IZdrojPv")]
        public string IZdrojPv {
            get {
                return this.iZdrojPvField;
            }
            set {
                this.iZdrojPvField = value;
                this.RaisePropertyChanged("IZdrojPv");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="NZdrojPv")]
        public string NZdrojPv {
            get {
                return this.nZdrojPvField;
            }
            set {
                this.nZdrojPvField = value;
                this.RaisePropertyChanged("NZdrojPv");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Tlak")]
        public int Tlak {
            get {
                return this.tlakField;
            }
            set {
                this.tlakField = value;
                this.RaisePropertyChanged("Tlak");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TlakSpecified {
            get {
                return this.tlakFieldSpecified;
            }
            set {
                this.tlakFieldSpecified = value;
                this.RaisePropertyChanged("TlakSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Dostupnost")]
        public bool Dostupnost {
            get {
                return this.dostupnostField;
            }
            set {
                this.dostupnostField = value;
                this.RaisePropertyChanged("Dostupnost");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Garantovany")]
        public bool Garantovany {
            get {
                return this.garantovanyField;
            }
            set {
                this.garantovanyField = value;
                this.RaisePropertyChanged("Garantovany");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Adresa")]
        public string Adresa {
            get {
                return this.adresaField;
            }
            set {
                this.adresaField = value;
                this.RaisePropertyChanged("Adresa");
            }
        }
        
        public string TlakJednotka
        {
            get
            {
                return (TlakSpecified ? "kPa" : "");
            }
        }
    }
}
