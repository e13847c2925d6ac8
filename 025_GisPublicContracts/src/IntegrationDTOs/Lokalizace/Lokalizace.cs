using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using GisPublicContracts.IntegrationDTOs.IncidentDTO;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace GisPublicContracts.IntegrationDTOs.Lokalizace
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.RenraLia.net/XSD/Lokalizace.xsd", TypeName = "Info35")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.RenraLia.net/XSD/Lokalizace.xsd", IsNullable = true, ElementName = "Info35")]
    public class Info35 : INotifyPropertyChanged
    {

        private string stpField;

        private long indField;

        private string namField;

        private string givField;

        private string si1Field;

        private string strField;

        private string hnoField;

        private long zcdField;

        private bool zcdFieldSpecified;

        private string locField;

        private string stnField;

        private string telField;

        private string si3Field;

        private long si4Field;

        private bool si4FieldSpecified;

        private long si5Field;

        private bool si5FieldSpecified;

        private long si6Field;

        private bool si6FieldSpecified;

        private long si7Field;

        private bool si7FieldSpecified;

        private long si8Field;

        private bool si8FieldSpecified;

        private long si9Field;

        private bool si9FieldSpecified;

        private Info35_ope opeField;

        private Info35_cxy cxyField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "stp")]
        public string Stp
        {
            get
            {
                return this.stpField;
            }
            set
            {
                this.stpField = value;
                this.RaisePropertyChanged("Stp");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "ind")]
        public long Ind
        {
            get
            {
                return this.indField;
            }
            set
            {
                this.indField = value;
                this.RaisePropertyChanged("Ind");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "nam")]
        public string Nam
        {
            get
            {
                return this.namField;
            }
            set
            {
                this.namField = value;
                this.RaisePropertyChanged("Nam");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "giv")]
        public string Giv
        {
            get
            {
                return this.givField;
            }
            set
            {
                this.givField = value;
                this.RaisePropertyChanged("Giv");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "si1")]
        public string Si1
        {
            get
            {
                return this.si1Field;
            }
            set
            {
                this.si1Field = value;
                this.RaisePropertyChanged("Si1");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "str")]
        public string Str
        {
            get
            {
                return this.strField;
            }
            set
            {
                this.strField = value;
                this.RaisePropertyChanged("Str");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "hno")]
        public string Hno
        {
            get
            {
                return this.hnoField;
            }
            set
            {
                this.hnoField = value;
                this.RaisePropertyChanged("Hno");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "zcd")]
        public long Zcd
        {
            get
            {
                return this.zcdField;
            }
            set
            {
                this.zcdField = value;
                this.RaisePropertyChanged("Zcd");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ZcdSpecified
        {
            get
            {
                return this.zcdFieldSpecified;
            }
            set
            {
                this.zcdFieldSpecified = value;
                this.RaisePropertyChanged("ZcdSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "loc")]
        public string Loc
        {
            get
            {
                return this.locField;
            }
            set
            {
                this.locField = value;
                this.RaisePropertyChanged("Loc");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "stn")]
        public string Stn
        {
            get
            {
                return this.stnField;
            }
            set
            {
                this.stnField = value;
                this.RaisePropertyChanged("Stn");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "tel")]
        public string Tel
        {
            get
            {
                return this.telField;
            }
            set
            {
                this.telField = value;
                this.RaisePropertyChanged("Tel");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "si3")]
        public string Si3
        {
            get
            {
                return this.si3Field;
            }
            set
            {
                this.si3Field = value;
                this.RaisePropertyChanged("Si3");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "si4")]
        public long Si4
        {
            get
            {
                return this.si4Field;
            }
            set
            {
                this.si4Field = value;
                this.RaisePropertyChanged("Si4");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Si4Specified
        {
            get
            {
                return this.si4FieldSpecified;
            }
            set
            {
                this.si4FieldSpecified = value;
                this.RaisePropertyChanged("Si4Specified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "si5")]
        public long Si5
        {
            get
            {
                return this.si5Field;
            }
            set
            {
                this.si5Field = value;
                this.RaisePropertyChanged("Si5");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Si5Specified
        {
            get
            {
                return this.si5FieldSpecified;
            }
            set
            {
                this.si5FieldSpecified = value;
                this.RaisePropertyChanged("Si5Specified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "si6")]
        public long Si6
        {
            get
            {
                return this.si6Field;
            }
            set
            {
                this.si6Field = value;
                this.RaisePropertyChanged("Si6");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Si6Specified
        {
            get
            {
                return this.si6FieldSpecified;
            }
            set
            {
                this.si6FieldSpecified = value;
                this.RaisePropertyChanged("Si6Specified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "si7")]
        public long Si7
        {
            get
            {
                return this.si7Field;
            }
            set
            {
                this.si7Field = value;
                this.RaisePropertyChanged("Si7");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Si7Specified
        {
            get
            {
                return this.si7FieldSpecified;
            }
            set
            {
                this.si7FieldSpecified = value;
                this.RaisePropertyChanged("Si7Specified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "si8")]
        public long Si8
        {
            get
            {
                return this.si8Field;
            }
            set
            {
                this.si8Field = value;
                this.RaisePropertyChanged("Si8");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Si8Specified
        {
            get
            {
                return this.si8FieldSpecified;
            }
            set
            {
                this.si8FieldSpecified = value;
                this.RaisePropertyChanged("Si8Specified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "si9")]
        public long Si9
        {
            get
            {
                return this.si9Field;
            }
            set
            {
                this.si9Field = value;
                this.RaisePropertyChanged("Si9");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Si9Specified
        {
            get
            {
                return this.si9FieldSpecified;
            }
            set
            {
                this.si9FieldSpecified = value;
                this.RaisePropertyChanged("Si9Specified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "ope")]
        public Info35_ope Ope
        {
            get
            {
                return this.opeField;
            }
            set
            {
                this.opeField = value;
                this.RaisePropertyChanged("Ope");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "cxy")]
        public Info35_cxy Cxy
        {
            get
            {
                return this.cxyField;
            }
            set
            {
                this.cxyField = value;
                this.RaisePropertyChanged("Cxy");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.RenraLia.net/XSD/Lokalizace.xsd", TypeName = "O2")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.RenraLia.net/XSD/Lokalizace.xsd", IsNullable = true, ElementName = "O2")]
    public class O2 : INotifyPropertyChanged
    {

        private long zField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "z")]
        public long Z
        {
            get
            {
                return this.zField;
            }
            set
            {
                this.zField = value;
                this.RaisePropertyChanged("Z");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.RenraLia.net/XSD/Lokalizace.xsd", TypeName = "TM")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.RenraLia.net/XSD/Lokalizace.xsd", IsNullable = true, ElementName = "TM")]
    public class TM : INotifyPropertyChanged
    {

        private float sField;

        private float dField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "s")]
        public float S
        {
            get
            {
                return this.sField;
            }
            set
            {
                this.sField = value;
                this.RaisePropertyChanged("S");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "d")]
        public float D
        {
            get
            {
                return this.dField;
            }
            set
            {
                this.dField = value;
                this.RaisePropertyChanged("D");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.RenraLia.net/XSD/Lokalizace.xsd", TypeName = "VF")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.RenraLia.net/XSD/Lokalizace.xsd", IsNullable = true, ElementName = "VF")]
    public class VF : INotifyPropertyChanged
    {

        private float sField;

        private float dField;

        private long azStartField;

        private long azStopField;

        private long radiusField;

        private string locationNumberField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "s")]
        public float S
        {
            get
            {
                return this.sField;
            }
            set
            {
                this.sField = value;
                this.RaisePropertyChanged("S");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "d")]
        public float D
        {
            get
            {
                return this.dField;
            }
            set
            {
                this.dField = value;
                this.RaisePropertyChanged("D");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "azStart")]
        public long AzStart
        {
            get
            {
                return this.azStartField;
            }
            set
            {
                this.azStartField = value;
                this.RaisePropertyChanged("AzStart");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "azStop")]
        public long AzStop
        {
            get
            {
                return this.azStopField;
            }
            set
            {
                this.azStopField = value;
                this.RaisePropertyChanged("AzStop");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "radius")]
        public long Radius
        {
            get
            {
                return this.radiusField;
            }
            set
            {
                this.radiusField = value;
                this.RaisePropertyChanged("Radius");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "locationNumber")]
        public string LocationNumber
        {
            get
            {
                return this.locationNumberField;
            }
            set
            {
                this.locationNumberField = value;
                this.RaisePropertyChanged("LocationNumber");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.RenraLia.net/XSD/Lokalizace.xsd", TypeName = "Lokalizace")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.RenraLia.net/XSD/Lokalizace.xsd", IsNullable = true, ElementName = "Lokalizace")]
    public class Lokalizace : INotifyPropertyChanged
    {

        private TypLokalizace typField;

        private Info35 info35Field;

        private O2 o2Field;

        private TM tmField;

        private VF vfField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "typ")]
        public TypLokalizace Typ
        {
            get
            {
                return this.typField;
            }
            set
            {
                this.typField = value;
                this.RaisePropertyChanged("Typ");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "info35")]
        public Info35 Info35
        {
            get
            {
                return this.info35Field;
            }
            set
            {
                this.info35Field = value;
                this.RaisePropertyChanged("Info35");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "o2")]
        public O2 O2
        {
            get
            {
                return this.o2Field;
            }
            set
            {
                this.o2Field = value;
                this.RaisePropertyChanged("O2");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "tm")]
        public TM Tm
        {
            get
            {
                return this.tmField;
            }
            set
            {
                this.tmField = value;
                this.RaisePropertyChanged("Tm");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "vf")]
        public VF Vf
        {
            get
            {
                return this.vfField;
            }
            set
            {
                this.vfField = value;
                this.RaisePropertyChanged("Vf");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
