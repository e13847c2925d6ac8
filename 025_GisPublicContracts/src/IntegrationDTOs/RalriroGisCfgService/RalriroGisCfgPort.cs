namespace GisPublicContracts.IntegrationDTOs.RalriroGisCfgService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getGisCfg", WrapperNamespace="http://www.contracts.example/WSDL/RalriroGisCfg.wsdl", IsWrapped=true)]
    public class GetGisCfgRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.contracts.example/WSDL/RalriroGisCfg.wsdl", Order=0, Name="id")]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long Id;
        
        public GetGisCfgRequest() {
        }
        
        public GetGisCfgRequest(long id) {
            this.Id = id;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getGisCfgResponse", WrapperNamespace="http://www.contracts.example/WSDL/RalriroGisCfg.wsdl", IsWrapped=true)]
    public class GetGisCfgResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.contracts.example/WSDL/RalriroGisCfg.wsdl", Order=0, Name="gisCfgResponse")]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GisPublicContracts.IntegrationDTOs.GisCfgDTO.GisCfg GisCfgResponse;
        
        public GetGisCfgResponse() {
        }
        
        public GetGisCfgResponse(GisPublicContracts.IntegrationDTOs.GisCfgDTO.GisCfg gisCfgResponse) {
            this.GisCfgResponse = gisCfgResponse;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="updateGisCfg", WrapperNamespace="http://www.contracts.example/WSDL/RalriroGisCfg.wsdl", IsWrapped=true)]
    public class UpdateGisCfgRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.contracts.example/WSDL/RalriroGisCfg.wsdl", Order=0, Name="gisCfg")]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GisPublicContracts.IntegrationDTOs.GisCfgDTO.GisCfg GisCfg;
        
        public UpdateGisCfgRequest() {
        }
        
        public UpdateGisCfgRequest(GisPublicContracts.IntegrationDTOs.GisCfgDTO.GisCfg gisCfg) {
            this.GisCfg = gisCfg;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="updateGisCfgResponse", WrapperNamespace="http://www.contracts.example/WSDL/RalriroGisCfg.wsdl", IsWrapped=true)]
    public class UpdateGisCfgResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.contracts.example/WSDL/RalriroGisCfg.wsdl", Order=0, Name="gisCfgResponse")]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GisPublicContracts.IntegrationDTOs.GisCfgDTO.GisCfg GisCfgResponse;
        
        public UpdateGisCfgResponse() {
        }
        
        public UpdateGisCfgResponse(GisPublicContracts.IntegrationDTOs.GisCfgDTO.GisCfg gisCfgResponse) {
            this.GisCfgResponse = gisCfgResponse;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="deleteGisCfg", WrapperNamespace="http://www.contracts.example/WSDL/RalriroGisCfg.wsdl", IsWrapped=true)]
    public class DeleteGisCfgRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.contracts.example/WSDL/RalriroGisCfg.wsdl", Order=0, Name="id")]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long Id;
        
        public DeleteGisCfgRequest() {
        }
        
        public DeleteGisCfgRequest(long id) {
            this.Id = id;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="deleteGisCfgResponse", WrapperNamespace="http://www.contracts.example/WSDL/RalriroGisCfg.wsdl", IsWrapped=true)]
    public class DeleteGisCfgResponse {
        
        public DeleteGisCfgResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getListGisCfg", WrapperNamespace="http://www.contracts.example/WSDL/RalriroGisCfg.wsdl", IsWrapped=true)]
    public class GetListGisCfgRequest {
        
        public GetListGisCfgRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getListGisCfgResponse", WrapperNamespace="http://www.contracts.example/WSDL/RalriroGisCfg.wsdl", IsWrapped=true)]
    public class GetListGisCfgResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.contracts.example/WSDL/RalriroGisCfg.wsdl", Order=0, Name="gisCfgResponse")]
        [System.Xml.Serialization.XmlElementAttribute("gisCfgResponse", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Collections.Generic.List<GisPublicContracts.IntegrationDTOs.GisCfgDTO.GisCfg> GisCfgResponse;
        
        public GetListGisCfgResponse() {
        }
        
        public GetListGisCfgResponse(System.Collections.Generic.List<GisPublicContracts.IntegrationDTOs.GisCfgDTO.GisCfg> gisCfgResponse) {
            this.GisCfgResponse = gisCfgResponse;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class RalriroGisCfgPortClient : System.ServiceModel.ClientBase<IRalriroGisCfgPort>, IRalriroGisCfgPort {
        
        public RalriroGisCfgPortClient() {
        }
        
        public RalriroGisCfgPortClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public RalriroGisCfgPortClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public RalriroGisCfgPortClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public RalriroGisCfgPortClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetGisCfgResponse IRalriroGisCfgPort.GetGisCfg(GetGisCfgRequest request) {
            return base.Channel.GetGisCfg(request);
        }
        
        public GisPublicContracts.IntegrationDTOs.GisCfgDTO.GisCfg GetGisCfg(long id) {
            GetGisCfgRequest inValue = new GetGisCfgRequest();
            inValue.Id = id;
            GetGisCfgResponse retVal = ((IRalriroGisCfgPort)(this)).GetGisCfg(inValue);
            return retVal.GisCfgResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetGisCfgResponse> IRalriroGisCfgPort.GetGisCfgAsync(GetGisCfgRequest request) {
            return base.Channel.GetGisCfgAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetGisCfgResponse> GetGisCfgAsync(long id) {
            GetGisCfgRequest inValue = new GetGisCfgRequest();
            inValue.Id = id;
            return ((IRalriroGisCfgPort)(this)).GetGisCfgAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdateGisCfgResponse IRalriroGisCfgPort.UpdateGisCfg(UpdateGisCfgRequest request) {
            return base.Channel.UpdateGisCfg(request);
        }
        
        public GisPublicContracts.IntegrationDTOs.GisCfgDTO.GisCfg UpdateGisCfg(GisPublicContracts.IntegrationDTOs.GisCfgDTO.GisCfg gisCfg) {
            UpdateGisCfgRequest inValue = new UpdateGisCfgRequest();
            inValue.GisCfg = gisCfg;
            UpdateGisCfgResponse retVal = ((IRalriroGisCfgPort)(this)).UpdateGisCfg(inValue);
            return retVal.GisCfgResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UpdateGisCfgResponse> IRalriroGisCfgPort.UpdateGisCfgAsync(UpdateGisCfgRequest request) {
            return base.Channel.UpdateGisCfgAsync(request);
        }
        
        public System.Threading.Tasks.Task<UpdateGisCfgResponse> UpdateGisCfgAsync(GisPublicContracts.IntegrationDTOs.GisCfgDTO.GisCfg gisCfg) {
            UpdateGisCfgRequest inValue = new UpdateGisCfgRequest();
            inValue.GisCfg = gisCfg;
            return ((IRalriroGisCfgPort)(this)).UpdateGisCfgAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DeleteGisCfgResponse IRalriroGisCfgPort.DeleteGisCfg(DeleteGisCfgRequest request) {
            return base.Channel.DeleteGisCfg(request);
        }
        
        public void DeleteGisCfg(long id) {
            DeleteGisCfgRequest inValue = new DeleteGisCfgRequest();
            inValue.Id = id;
            ((IRalriroGisCfgPort)(this)).DeleteGisCfg(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DeleteGisCfgResponse> IRalriroGisCfgPort.DeleteGisCfgAsync(DeleteGisCfgRequest request) {
            return base.Channel.DeleteGisCfgAsync(request);
        }
        
        public System.Threading.Tasks.Task<DeleteGisCfgResponse> DeleteGisCfgAsync(long id) {
            DeleteGisCfgRequest inValue = new DeleteGisCfgRequest();
            inValue.Id = id;
            return ((IRalriroGisCfgPort)(this)).DeleteGisCfgAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetListGisCfgResponse IRalriroGisCfgPort.GetListGisCfg(GetListGisCfgRequest request) {
            return base.Channel.GetListGisCfg(request);
        }
        
        public System.Collections.Generic.List<GisPublicContracts.IntegrationDTOs.GisCfgDTO.GisCfg> GetListGisCfg() {
            GetListGisCfgRequest inValue = new GetListGisCfgRequest();
            GetListGisCfgResponse retVal = ((IRalriroGisCfgPort)(this)).GetListGisCfg(inValue);
            return retVal.GisCfgResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetListGisCfgResponse> IRalriroGisCfgPort.GetListGisCfgAsync(GetListGisCfgRequest request) {
            return base.Channel.GetListGisCfgAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetListGisCfgResponse> GetListGisCfgAsync() {
            GetListGisCfgRequest inValue = new GetListGisCfgRequest();
            return ((IRalriroGisCfgPort)(this)).GetListGisCfgAsync(inValue);
        }
    }
}
