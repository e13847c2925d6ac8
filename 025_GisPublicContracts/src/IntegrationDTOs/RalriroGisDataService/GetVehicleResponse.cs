namespace GisPublicContracts.IntegrationDTOs.RalriroGisDataService {
    using GisPublicContracts.IntegrationDTOs.VehicleDTO;
    using System.Xml.Serialization;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.gis-dispatch.example/WSDL/RalriroGisData.wsdl", TypeName="getVehicleResponse")]
    public class GetVehicleResponse : object, System.ComponentModel.INotifyPropertyChanged {
        
        private GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle vehicleField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="Vehicle")]
        public GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle Vehicle {
            get {
                return this.vehicleField;
            }
            set {
                this.vehicleField = value;
                this.RaisePropertyChanged("Vehicle");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
