namespace GisPublicContracts.IntegrationDTOs.VehicleDTO
{
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(BaseVehicle), "BaseVehicle")]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(Vehicle), "Vehicle")]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(VehicleMR), "VehicleMR")]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(VehicleFR), "VehicleFR")]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(VehicleAED), "VehicleAED")]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(VehicleZZS), "VehicleZZS")]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(VehicleHZS), "VehicleHZS")]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(OtherVehicle), "OtherVehicle")]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(VehicleHistoryPosition), "VehicleHistoryPosition")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dispatch-centre.example/XSD/Gis/VehicleDTO.xsd", TypeName="BaseVehicle")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Vehicle))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VehicleMR))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VehicleFR))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VehicleAED))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VehicleZZS))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VehicleHZS))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OtherVehicle))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VehicleHistoryPosition))]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dispatch-centre.example/XSD/Gis/VehicleDTO.xsd", IsNullable=true, ElementName="BaseVehicle")]
    public class BaseVehicle : GisPublicContracts.IntegrationDTOs.GeneralDTO.DynamicFeature {
        
        private bool beaconField;
        
        private bool beaconFieldSpecified;
        
        private int bearingField;
        
        private double speedField;
        
        private bool speedFieldSpecified;
        
        private System.Nullable<System.DateTime> lastCoordinateField;
        
        private bool isCoordinateValidField;
        
        private bool isCoordinateValidFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Beacon")]
        public bool Beacon {
            get {
                return this.beaconField;
            }
            set {
                this.beaconField = value;
                this.RaisePropertyChanged("Beacon");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BeaconSpecified {
            get {
                return this.beaconFieldSpecified;
            }
            set {
                this.beaconFieldSpecified = value;
                this.RaisePropertyChanged("BeaconSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Bearing")]
        public int Bearing {
            get {
                return this.bearingField;
            }
            set {
                this.bearingField = value;
                this.RaisePropertyChanged("Bearing");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Speed")]
        public double Speed {
            get {
                return this.speedField;
            }
            set {
                this.speedField = value;
                this.RaisePropertyChanged("Speed");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SpeedSpecified {
            get {
                return this.speedFieldSpecified;
            }
            set {
                this.speedFieldSpecified = value;
                this.RaisePropertyChanged("SpeedSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="LastCoordinate")]
        public System.Nullable<System.DateTime> LastCoordinate {
            get {
                return this.lastCoordinateField;
            }
            set {
                this.lastCoordinateField = value;
                this.RaisePropertyChanged("LastCoordinate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LastCoordinateSpecified {
            get {
                return this.LastCoordinate.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="IsCoordinateValid")]
        public bool IsCoordinateValid {
            get {
                return this.isCoordinateValidField;
            }
            set {
                this.isCoordinateValidField = value;
                this.RaisePropertyChanged("IsCoordinateValid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsCoordinateValidSpecified {
            get {
                return this.isCoordinateValidFieldSpecified;
            }
            set {
                this.isCoordinateValidFieldSpecified = value;
                this.RaisePropertyChanged("IsCoordinateValidSpecified");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(Vehicle), "Vehicle")]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(VehicleMR), "VehicleMR")]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(VehicleFR), "VehicleFR")]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(VehicleAED), "VehicleAED")]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(VehicleZZS), "VehicleZZS")]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(VehicleHZS), "VehicleHZS")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dispatch-centre.example/XSD/Gis/VehicleDTO.xsd", TypeName="Vehicle")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VehicleMR))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VehicleFR))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VehicleAED))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VehicleZZS))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VehicleHZS))]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dispatch-centre.example/XSD/Gis/VehicleDTO.xsd", IsNullable=true, ElementName="Vehicle")]
    public class Vehicle : BaseVehicle {
        
        private string callSignField;
        
        private long incidentIdField;
        
        private bool incidentIdFieldSpecified;
        
        private long stateField;
        
        private string stateNameField;

        private string labelField;

        private System.Collections.Generic.List<GisPublicContracts.IntegrationDTOs.GeneralDTO.Information> additionalInfoField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="CallSign")]
        public string CallSign {
            get {
                return this.callSignField;
            }
            set {
                this.callSignField = value;
                this.RaisePropertyChanged("CallSign");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="IncidentId")]
        public long IncidentId {
            get {
                return this.incidentIdField;
            }
            set {
                this.incidentIdField = value;
                this.RaisePropertyChanged("IncidentId");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IncidentIdSpecified {
            get {
                return this.incidentIdFieldSpecified;
            }
            set {
                this.incidentIdFieldSpecified = value;
                this.RaisePropertyChanged("IncidentIdSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="State")]
        public long State {
            get {
                return this.stateField;
            }
            set {
                this.stateField = value;
                this.RaisePropertyChanged("State");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="StateName")]
        public string StateName {
            get {
                return this.stateNameField;
            }
            set {
                this.stateNameField = value;
                this.RaisePropertyChanged("StateName");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName = "Label")]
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

        [System.Xml.Serialization.XmlElementAttribute("AdditionalInfo", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<GisPublicContracts.IntegrationDTOs.GeneralDTO.Information> AdditionalInfo {
            get {
                return this.additionalInfoField;
            }
            set {
                this.additionalInfoField = value;
                this.RaisePropertyChanged("AdditionalInfo");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dispatch-centre.example/XSD/Gis/VehicleDTO.xsd", TypeName="VehicleMR")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dispatch-centre.example/XSD/Gis/VehicleDTO.xsd", IsNullable=true, ElementName="VehicleMR")]
    public class VehicleMR : Vehicle {
        
        private string opisNameField;
        
        private string integratedRescueField;
        
        private string phoneNumberField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="OpisName")]
        public string OpisName {
            get {
                return this.opisNameField;
            }
            set {
                this.opisNameField = value;
                this.RaisePropertyChanged("OpisName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="IntegratedRescue")]
        public string IntegratedRescue {
            get {
                return this.integratedRescueField;
            }
            set {
                this.integratedRescueField = value;
                this.RaisePropertyChanged("IntegratedRescue");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="PhoneNumber")]
        public string PhoneNumber {
            get {
                return this.phoneNumberField;
            }
            set {
                this.phoneNumberField = value;
                this.RaisePropertyChanged("PhoneNumber");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dispatch-centre.example/XSD/Gis/VehicleDTO.xsd", TypeName="VehicleFR")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dispatch-centre.example/XSD/Gis/VehicleDTO.xsd", IsNullable=true, ElementName="VehicleFR")]
    public class VehicleFR : Vehicle {
        
        private string opisNameField;
        
        private string integratedRescueField;
        
        private int visualizationField;
        
        private string phoneNumberField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="OpisName")]
        public string OpisName {
            get {
                return this.opisNameField;
            }
            set {
                this.opisNameField = value;
                this.RaisePropertyChanged("OpisName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="IntegratedRescue")]
        public string IntegratedRescue {
            get {
                return this.integratedRescueField;
            }
            set {
                this.integratedRescueField = value;
                this.RaisePropertyChanged("IntegratedRescue");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Visualization")]
        public int Visualization {
            get {
                return this.visualizationField;
            }
            set {
                this.visualizationField = value;
                this.RaisePropertyChanged("Visualization");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="PhoneNumber")]
        public string PhoneNumber {
            get {
                return this.phoneNumberField;
            }
            set {
                this.phoneNumberField = value;
                this.RaisePropertyChanged("PhoneNumber");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dispatch-centre.example/XSD/Gis/VehicleDTO.xsd", TypeName="VehicleAED")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dispatch-centre.example/XSD/Gis/VehicleDTO.xsd", IsNullable=true, ElementName="VehicleAED")]
    public class VehicleAED : Vehicle {
        
        private string opisNameField;
        
        private string integratedRescueField;
        
        private string phoneNumberField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="OpisName")]
        public string OpisName {
            get {
                return this.opisNameField;
            }
            set {
                this.opisNameField = value;
                this.RaisePropertyChanged("OpisName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="IntegratedRescue")]
        public string IntegratedRescue {
            get {
                return this.integratedRescueField;
            }
            set {
                this.integratedRescueField = value;
                this.RaisePropertyChanged("IntegratedRescue");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="PhoneNumber")]
        public string PhoneNumber {
            get {
                return this.phoneNumberField;
            }
            set {
                this.phoneNumberField = value;
                this.RaisePropertyChanged("PhoneNumber");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dispatch-centre.example/XSD/Gis/VehicleDTO.xsd", TypeName="VehicleZZS")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dispatch-centre.example/XSD/Gis/VehicleDTO.xsd", IsNullable=true, ElementName="VehicleZZS")]
    public class VehicleZZS : Vehicle {
        
        private string nameField;
        
        private string incidentClassificationField;
        
        private bool airField;
        
        private string expertiseField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Name")]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
                this.RaisePropertyChanged("Name");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="IncidentClassification")]
        public string IncidentClassification {
            get {
                return this.incidentClassificationField;
            }
            set {
                this.incidentClassificationField = value;
                this.RaisePropertyChanged("IncidentClassification");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Air")]
        public bool Air {
            get {
                return this.airField;
            }
            set {
                this.airField = value;
                this.RaisePropertyChanged("Air");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Expertise")]
        public string Expertise {
            get {
                return this.expertiseField;
            }
            set {
                this.expertiseField = value;
                this.RaisePropertyChanged("Expertise");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dispatch-centre.example/XSD/Gis/VehicleDTO.xsd", TypeName="VehicleHZS")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dispatch-centre.example/XSD/Gis/VehicleDTO.xsd", IsNullable=true, ElementName="VehicleHZS")]
    public class VehicleHZS : Vehicle {
        
        private string nameField;
        
        private string typeField;
        
        private long typeIdField;
        
        private string actualStationField;
        
        private long actualStationIdField;
        
        private bool actualStationIdFieldSpecified;
        
        private string standardStationField;
        
        private long standardStationIdField;
        
        private bool standardStationIdFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Name")]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
                this.RaisePropertyChanged("Name");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Type")]
        public string Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
                this.RaisePropertyChanged("Type");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="TypeId")]
        public long TypeId {
            get {
                return this.typeIdField;
            }
            set {
                this.typeIdField = value;
                this.RaisePropertyChanged("TypeId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="ActualStation")]
        public string ActualStation {
            get {
                return this.actualStationField;
            }
            set {
                this.actualStationField = value;
                this.RaisePropertyChanged("ActualStation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="ActualStationId")]
        public long ActualStationId {
            get {
                return this.actualStationIdField;
            }
            set {
                this.actualStationIdField = value;
                this.RaisePropertyChanged("ActualStationId");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActualStationIdSpecified {
            get {
                return this.actualStationIdFieldSpecified;
            }
            set {
                this.actualStationIdFieldSpecified = value;
                this.RaisePropertyChanged("ActualStationIdSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="StandardStation")]
        public string StandardStation {
            get {
                return this.standardStationField;
            }
            set {
                this.standardStationField = value;
                this.RaisePropertyChanged("StandardStation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="StandardStationId")]
        public long StandardStationId {
            get {
                return this.standardStationIdField;
            }
            set {
                this.standardStationIdField = value;
                this.RaisePropertyChanged("StandardStationId");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StandardStationIdSpecified {
            get {
                return this.standardStationIdFieldSpecified;
            }
            set {
                this.standardStationIdFieldSpecified = value;
                this.RaisePropertyChanged("StandardStationIdSpecified");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dispatch-centre.example/XSD/Gis/VehicleDTO.xsd", TypeName="OtherVehicle")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dispatch-centre.example/XSD/Gis/VehicleDTO.xsd", IsNullable=true, ElementName="OtherVehicle")]
    public class OtherVehicle : BaseVehicle {
        
        private long providerIdField;
        
        private string providerNameField;
        
        private string nameField;
        
        private string typeField;
        
        private long typeIdField;
        
        private string noteField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="ProviderId")]
        public long ProviderId {
            get {
                return this.providerIdField;
            }
            set {
                this.providerIdField = value;
                this.RaisePropertyChanged("ProviderId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="ProviderName")]
        public string ProviderName {
            get {
                return this.providerNameField;
            }
            set {
                this.providerNameField = value;
                this.RaisePropertyChanged("ProviderName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Name")]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
                this.RaisePropertyChanged("Name");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Type")]
        public string Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
                this.RaisePropertyChanged("Type");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="TypeId")]
        public long TypeId {
            get {
                return this.typeIdField;
            }
            set {
                this.typeIdField = value;
                this.RaisePropertyChanged("TypeId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Note")]
        public string Note {
            get {
                return this.noteField;
            }
            set {
                this.noteField = value;
                this.RaisePropertyChanged("Note");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dispatch-centre.example/XSD/Gis/VehicleDTO.xsd", TypeName="VehicleHistoryPosition")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dispatch-centre.example/XSD/Gis/VehicleDTO.xsd", IsNullable=true, ElementName="VehicleHistoryPosition")]
    public class VehicleHistoryPosition : BaseVehicle {
        
        private System.DateTime positionTimeField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="PositionTime")]
        public System.DateTime PositionTime {
            get {
                return this.positionTimeField;
            }
            set {
                this.positionTimeField = value;
                this.RaisePropertyChanged("PositionTime");
            }
        }
    }
}
