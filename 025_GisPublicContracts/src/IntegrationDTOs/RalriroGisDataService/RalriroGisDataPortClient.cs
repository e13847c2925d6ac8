namespace GisPublicContracts.IntegrationDTOs.RalriroGisDataService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class RalriroGisDataPortClient : System.ServiceModel.ClientBase<IRalriroGisDataPort>, IRalriroGisDataPort {
        
        public RalriroGisDataPortClient() {
        }
        
        public RalriroGisDataPortClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public RalriroGisDataPortClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public RalriroGisDataPortClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public RalriroGisDataPortClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicleListResponse IRalriroGisDataPort.GetVehicleList(GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicleList1 request) {
            return base.Channel.GetVehicleList(request);
        }
        
        public System.Collections.Generic.List<GisPublicContracts.IntegrationDTOs.VehicleDTO.Vehicle> GetVehicleList(GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicleList getVehicleList1) {
            GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicleList1 inValue = new GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicleList1();
            inValue.GetVehicleList = getVehicleList1;
            GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicleListResponse retVal = ((IRalriroGisDataPort)(this)).GetVehicleList(inValue);
            return retVal.GetVehicleListResponse1;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicleListResponse> IRalriroGisDataPort.GetVehicleListAsync(GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicleList1 request) {
            return base.Channel.GetVehicleListAsync(request);
        }
        
        public System.Threading.Tasks.Task<GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicleListResponse> GetVehicleListAsync(GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicleList getVehicleList) {
            GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicleList1 inValue = new GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicleList1();
            inValue.GetVehicleList = getVehicleList;
            return ((IRalriroGisDataPort)(this)).GetVehicleListAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicleResponse1 IRalriroGisDataPort.GetVehicle(GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicle1 request) {
            return base.Channel.GetVehicle(request);
        }
        
        public GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicleResponse GetVehicle(GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicle getVehicle1) {
            GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicle1 inValue = new GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicle1();
            inValue.GetVehicle = getVehicle1;
            GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicleResponse1 retVal = ((IRalriroGisDataPort)(this)).GetVehicle(inValue);
            return retVal.GetVehicleResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicleResponse1> IRalriroGisDataPort.GetVehicleAsync(GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicle1 request) {
            return base.Channel.GetVehicleAsync(request);
        }
        
        public System.Threading.Tasks.Task<GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicleResponse1> GetVehicleAsync(GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicle getVehicle) {
            GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicle1 inValue = new GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetVehicle1();
            inValue.GetVehicle = getVehicle;
            return ((IRalriroGisDataPort)(this)).GetVehicleAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncidentListResponse IRalriroGisDataPort.GetIncidentList(GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncidentList1 request) {
            return base.Channel.GetIncidentList(request);
        }
        
        public System.Collections.Generic.List<GisPublicContracts.IntegrationDTOs.IncidentDTO.Incident> GetIncidentList(GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncidentList getIncidentList1) {
            GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncidentList1 inValue = new GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncidentList1();
            inValue.GetIncidentList = getIncidentList1;
            GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncidentListResponse retVal = ((IRalriroGisDataPort)(this)).GetIncidentList(inValue);
            return retVal.GetIncidentListResponse1;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncidentListResponse> IRalriroGisDataPort.GetIncidentListAsync(GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncidentList1 request) {
            return base.Channel.GetIncidentListAsync(request);
        }
        
        public System.Threading.Tasks.Task<GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncidentListResponse> GetIncidentListAsync(GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncidentList getIncidentList) {
            GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncidentList1 inValue = new GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncidentList1();
            inValue.GetIncidentList = getIncidentList;
            return ((IRalriroGisDataPort)(this)).GetIncidentListAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncidentResponse1 IRalriroGisDataPort.GetIncident(GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncident1 request) {
            return base.Channel.GetIncident(request);
        }
        
        public GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncidentResponse GetIncident(GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncident getIncident1) {
            GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncident1 inValue = new GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncident1();
            inValue.GetIncident = getIncident1;
            GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncidentResponse1 retVal = ((IRalriroGisDataPort)(this)).GetIncident(inValue);
            return retVal.GetIncidentResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncidentResponse1> IRalriroGisDataPort.GetIncidentAsync(GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncident1 request) {
            return base.Channel.GetIncidentAsync(request);
        }
        
        public System.Threading.Tasks.Task<GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncidentResponse1> GetIncidentAsync(GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncident getIncident) {
            GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncident1 inValue = new GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncident1();
            inValue.GetIncident = getIncident;
            return ((IRalriroGisDataPort)(this)).GetIncidentAsync(inValue);
        }
    }
}
