using GisPublicContracts.IntegrationDTOs.FireUnitDTO;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using GisPublicContracts.IntegrationDTOs.ObjectDTO;
using GisPublicContracts.IntegrationDTOs.PegasDTO;
using GisPublicContracts.IntegrationDTOs.SirenyDTO;
using GisPublicContracts.IntegrationDTOs.TermActionDTO;
using GisPublicContracts.IntegrationDTOs.VehicleDTO;
using GisPublicContracts.IntegrationDTOs.ZpvDTO;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using GisPublicContracts.IntegrationDTOs.IncidentDTO;


namespace GisPublicContracts.IntegrationDTOs.GeneralDTO
{
    [Serializable()]
    [XmlInclude(typeof(GisPublicContracts.IntegrationDTOs.FireUnitDTO.FireUnitFeature))]
    [XmlInclude(typeof(GisPublicContracts.IntegrationDTOs.ZpvDTO.ZpvFeature))]
    [XmlInclude(typeof(GisPublicContracts.IntegrationDTOs.VehicleDTO.BaseVehicle))]
    [XmlInclude(typeof(GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle))]
    [XmlInclude(typeof(GisPublicContracts.IntegrationDTOs.VehicleDTO.VehicleMR))]
    [XmlInclude(typeof(GisPublicContracts.IntegrationDTOs.VehicleDTO.VehicleFR))]
    [XmlInclude(typeof(GisPublicContracts.IntegrationDTOs.VehicleDTO.VehicleAED))]
    [XmlInclude(typeof(GisPublicContracts.IntegrationDTOs.VehicleDTO.VehicleZZS))]
    [XmlInclude(typeof(GisPublicContracts.IntegrationDTOs.VehicleDTO.VehicleHZS))]
    [XmlInclude(typeof(GisPublicContracts.IntegrationDTOs.VehicleDTO.OtherVehicle))]
    [XmlInclude(typeof(GisPublicContracts.IntegrationDTOs.VehicleDTO.VehicleHistoryPosition))]
    [XmlInclude(typeof(GisPublicContracts.IntegrationDTOs.TermActionDTO.TermActionFeature))]
    [XmlInclude(typeof(GisPublicContracts.IntegrationDTOs.SirenyDTO.SirenFeature))]
    [XmlInclude(typeof(GisPublicContracts.IntegrationDTOs.PegasDTO.PegasFeature))]
    [XmlInclude(typeof(GisPublicContracts.IntegrationDTOs.ObjectDTO.ObjectFeature))]
    [XmlInclude(typeof(GisPublicContracts.IntegrationDTOs.IncidentDTO.Incident))]
    [XmlInclude(typeof(GisPublicContracts.IntegrationDTOs.IncidentDTO.IncidentDeque))]
    [XmlInclude(typeof(GisPublicContracts.IntegrationDTOs.IncidentDTO.IncidentHZS))]
    [XmlInclude(typeof(GisPublicContracts.IntegrationDTOs.IncidentDTO.IncidentZZS))]
    [XmlInclude(typeof(GisPublicContracts.IntegrationDTOs.IncidentDTO.Caller))]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [JsonDerivedType(typeof(DynamicFeature), typeDiscriminator: nameof(DynamicFeature))]
    [JsonDerivedType(typeof(FireUnitFeature), typeDiscriminator: nameof(FireUnitFeature))]
    [JsonDerivedType(typeof(ZpvFeature), typeDiscriminator: nameof(ZpvFeature))]
    [JsonDerivedType(typeof(BaseVehicle), typeDiscriminator: nameof(BaseVehicle))]
    [JsonDerivedType(typeof(Vehicle), typeDiscriminator: nameof(Vehicle))]
    [JsonDerivedType(typeof(VehicleMR), typeDiscriminator: nameof(VehicleMR))]
    [JsonDerivedType(typeof(VehicleFR), typeDiscriminator: nameof(VehicleFR))]
    [JsonDerivedType(typeof(VehicleAED), typeDiscriminator: nameof(VehicleAED))]
    [JsonDerivedType(typeof(VehicleZZS), typeDiscriminator: nameof(VehicleZZS))]
    [JsonDerivedType(typeof(VehicleHZS), typeDiscriminator: nameof(VehicleHZS))]
    [JsonDerivedType(typeof(OtherVehicle), typeDiscriminator: nameof(OtherVehicle))]
    [JsonDerivedType(typeof(VehicleHistoryPosition), typeDiscriminator: nameof(VehicleHistoryPosition))]
    [JsonDerivedType(typeof(TermActionFeature), typeDiscriminator: nameof(TermActionFeature))]
    [JsonDerivedType(typeof(SirenFeature), typeDiscriminator: nameof(SirenFeature))]
    [JsonDerivedType(typeof(PegasFeature), typeDiscriminator: nameof(PegasFeature))]
    [JsonDerivedType(typeof(ObjectFeature), typeDiscriminator: nameof(ObjectFeature))]
    [JsonDerivedType(typeof(Incident), typeDiscriminator: nameof(Incident))]
    [JsonDerivedType(typeof(IncidentDeque), typeDiscriminator: nameof(IncidentDeque))]
    [JsonDerivedType(typeof(IncidentHZS), typeDiscriminator: nameof(IncidentHZS))]
    [JsonDerivedType(typeof(IncidentZZS), typeDiscriminator: nameof(IncidentZZS))]
    [JsonDerivedType(typeof(Caller), typeDiscriminator: nameof(Caller))]
    [GeneratedCode("System.Xml", "4.8.4084.0")]
    [XmlType(Namespace = "http://www.gisdispatch.example/XSD/Gis/GeneralDTO.xsd", TypeName = "DynamicFeature")]
    [XmlRoot("DynamicFeature", Namespace = "http://www.gisdispatch.example/XSD/Gis/GeneralDTO.xsd", IsNullable = true)]
    public partial class DynamicFeature : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private long idField;
        private bool movableField;
        private GisPublicContracts.IntegrationDTOs.GeometryDTO.Geometry geometryField;


        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "Id")]
        public long Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
                this.RaisePropertyChanged("Id");
            }
        }
    
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "Movable")]
        public bool Movable 
        {
            get
            {
                return this.movableField;
            }
            set
            {
                this.movableField = value;
                this.RaisePropertyChanged("Movable");
            }
        }
    
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "Geometry")]
        public GisPublicContracts.IntegrationDTOs.GeometryDTO.Geometry Geometry 
        {
            get
            {
                return this.geometryField;
            }
            set
            {
                this.geometryField = value;
                this.RaisePropertyChanged("Geometry");
            }
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCode("System.Xml", "4.8.4084.0")]
    [XmlType(Namespace = "http://www.gisdispatch.example/XSD/Gis/GeneralDTO.xsd", TypeName = "Information")]
    [XmlRoot("Information", Namespace = "http://www.gisdispatch.example/XSD/Gis/GeneralDTO.xsd", IsNullable = true)]
    public partial class Information : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string keyField;
        private string valueField;

        [XmlAttribute(AttributeName = "Key")]
        public string Key
        {
            get
            {
                return this.keyField;
            }
            set
            {
                this.keyField = value;
                this.RaisePropertyChanged("Key");
            }
        }

        [XmlAttribute(AttributeName = "Value")]
        public string Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
                this.RaisePropertyChanged("Value");
            }
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCode("System.Xml", "4.8.4084.0")]
    [XmlType(Namespace = "http://www.gisdispatch.example/XSD/Gis/GeneralDTO.xsd", TypeName = "FeatureInfo")]
    [XmlRoot("FeatureInfo", Namespace = "http://www.gisdispatch.example/XSD/Gis/GeneralDTO.xsd", IsNullable = true)]
    public partial class FeatureInfo : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private long idIntegrationMapLayerField;
        private string idField;
        private long distanceField;
        private bool distanceFieldSpecified;
        private string infoField;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "IntegrationMapLayerId")]
        public long IntegrationMapLayerId 
        {
            get
            {
                return this.idIntegrationMapLayerField;
            }
            set
            {
                this.idIntegrationMapLayerField = value;
                this.RaisePropertyChanged("IntegrationMapLayerId");
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "Id")]
        public string Id 
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
                this.RaisePropertyChanged("Id");
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "Distance")]
        public long Distance 
        {
            get
            {
                return this.distanceField;
            }
            set
            {
                this.distanceField = value;
                this.RaisePropertyChanged("Distance");
            }
        }
        [XmlIgnore()]
        public bool DistanceSpecified
        {
            get
            {
                return distanceFieldSpecified;
            }
            set
            {
                distanceFieldSpecified = value;
                RaisePropertyChanged("DistanceSpecified");
            }
        }
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "Info")]
        public string Info 
        {
            get
            {
                return this.infoField;
            }
            set
            {
                this.infoField = value;
                this.RaisePropertyChanged("Info");
            }
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCode("System.Xml", "4.8.4084.0")]
    [XmlType(Namespace = "http://www.gisdispatch.example/XSD/Gis/GeneralDTO.xsd", TypeName = "Feature")]
    [XmlRoot("Feature", Namespace = "http://www.gisdispatch.example/XSD/Gis/GeneralDTO.xsd", IsNullable = true)]
    public partial class Feature : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private long idField;
        private string labelField;
        private GisPublicContracts.IntegrationDTOs.GeometryDTO.Geometry geometryField;
        private FeatureTypes featureTypeField;
        private bool isSelectedField;
        private int orderField;
        private int ruianIdField;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "Id")]
        public long Id 
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
                this.RaisePropertyChanged("Id");
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "Label")]
        public string Label
        {
            get
            {
                return this.labelField;
            }
            set
            {
                this.labelField = value;
                this.RaisePropertyChanged("Label");
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "Geometry")]
        public GisPublicContracts.IntegrationDTOs.GeometryDTO.Geometry Geometry 
        {
            get
            {
                return this.geometryField;
            }
            set
            {
                this.geometryField = value;
                this.RaisePropertyChanged("Geometry");
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "FeatureType")]
        public FeatureTypes FeatureType 
        {
            get
            {
                return this.featureTypeField;
            }
            set
            {
                this.featureTypeField = value;
                this.RaisePropertyChanged("FeatureType");
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "IsSelected")]
        public bool IsSelected 
        {
            get
            {
                return this.isSelectedField;
            }
            set
            {
                this.isSelectedField = value;
                this.RaisePropertyChanged("IsSelected");
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "Order")]
        public int Order 
        {
            get
            {
                return this.orderField;
            }
            set
            {
                this.orderField = value;
                this.RaisePropertyChanged("Order");
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "RuianId")]
        public int RuianId 
        {
            get
            {
                return this.ruianIdField;
            }
            set
            {
                this.ruianIdField = value;
                this.RaisePropertyChanged("RuianId");
            }
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
