namespace GisPublicContracts.IntegrationDTOs.RalriroGisDataService {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetVehicleList1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.gis-dispatch.example/WSDL/RalriroGisData.wsdl", Order=0, Name="getVehicleList")]
        public GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicleList GetVehicleList;
        
        public GetVehicleList1() {
        }
        
        public GetVehicleList1(GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicleList getVehicleList) {
            this.GetVehicleList = getVehicleList;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetVehicle1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.gis-dispatch.example/WSDL/RalriroGisData.wsdl", Order=0, Name="getVehicle")]
        public GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicle GetVehicle;
        
        public GetVehicle1() {
        }
        
        public GetVehicle1(GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicle getVehicle) {
            this.GetVehicle = getVehicle;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetVehicleResponse1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.gis-dispatch.example/WSDL/RalriroGisData.wsdl", Order=0, Name="getVehicleResponse")]
        public GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicleResponse GetVehicleResponse;
        
        public GetVehicleResponse1() {
        }
        
        public GetVehicleResponse1(GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicleResponse getVehicleResponse) {
            this.GetVehicleResponse = getVehicleResponse;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetIncidentList1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.gis-dispatch.example/WSDL/RalriroGisData.wsdl", Order=0, Name="getIncidentList")]
        public GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncidentList GetIncidentList;
        
        public GetIncidentList1() {
        }
        
        public GetIncidentList1(GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncidentList getIncidentList) {
            this.GetIncidentList = getIncidentList;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetIncident1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.gis-dispatch.example/WSDL/RalriroGisData.wsdl", Order=0, Name="getIncident")]
        public GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncident GetIncident;
        
        public GetIncident1() {
        }
        
        public GetIncident1(GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncident getIncident) {
            this.GetIncident = getIncident;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetIncidentResponse1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.gis-dispatch.example/WSDL/RalriroGisData.wsdl", Order=0, Name="getIncidentResponse")]
        public GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncidentResponse GetIncidentResponse;
        
        public GetIncidentResponse1() {
        }
        
        public GetIncidentResponse1(GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncidentResponse getIncidentResponse) {
            this.GetIncidentResponse = getIncidentResponse;
        }
    }
}
