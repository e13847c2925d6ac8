namespace WELNEVEL.WSDPPlugin.GisService.Client {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class sestavyClient : System.ServiceModel.ClientBase<sestavy>, sestavy {
        
        public sestavyClient() {
        }
        
        public sestavyClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        generujCenoveUdajeDleNemovitostiResponse sestavy.generujCenoveUdajeDleNemovitosti(generujCenoveUdajeDleNemovitostiRequest request) {
            return base.Channel.generujCenoveUdajeDleNemovitosti(request);
        }
        
        public WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujSestavuResponseType generujCenoveUdajeDleNemovitosti(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujCenoveUdajeDleNemovitostiRequestType GenerujCenoveUdajeDleNemovitostiRequest1) {
            generujCenoveUdajeDleNemovitostiRequest inValue = new generujCenoveUdajeDleNemovitostiRequest();
            inValue.GenerujCenoveUdajeDleNemovitostiRequest1 = GenerujCenoveUdajeDleNemovitostiRequest1;
            generujCenoveUdajeDleNemovitostiResponse retVal = ((sestavy)(this)).generujCenoveUdajeDleNemovitosti(inValue);
            return retVal.GenerujSestavuResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujCenoveUdajeDleNemovitostiAsync(generujCenoveUdajeDleNemovitostiRequest request) {
            return base.Channel.generujCenoveUdajeDleNemovitostiAsync(request);
        }
        
        public System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujCenoveUdajeDleNemovitostiAsync(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujCenoveUdajeDleNemovitostiRequestType GenerujCenoveUdajeDleNemovitostiRequest1) {
            generujCenoveUdajeDleNemovitostiRequest inValue = new generujCenoveUdajeDleNemovitostiRequest();
            inValue.GenerujCenoveUdajeDleNemovitostiRequest1 = GenerujCenoveUdajeDleNemovitostiRequest1;
            return ((sestavy)(this)).generujCenoveUdajeDleNemovitostiAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        generujCenoveUdajeDleNemovitostiResponse sestavy.generujCenoveUdajeDleRizeni(generujCenoveUdajeDleRizeniRequest request) {
            return base.Channel.generujCenoveUdajeDleRizeni(request);
        }
        
        public WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujSestavuResponseType generujCenoveUdajeDleRizeni(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujCenoveUdajeDleRizeniRequestType GenerujCenoveUdajeDleRizeniRequest1) {
            generujCenoveUdajeDleRizeniRequest inValue = new generujCenoveUdajeDleRizeniRequest();
            inValue.GenerujCenoveUdajeDleRizeniRequest1 = GenerujCenoveUdajeDleRizeniRequest1;
            generujCenoveUdajeDleNemovitostiResponse retVal = ((sestavy)(this)).generujCenoveUdajeDleRizeni(inValue);
            return retVal.GenerujSestavuResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujCenoveUdajeDleRizeniAsync(generujCenoveUdajeDleRizeniRequest request) {
            return base.Channel.generujCenoveUdajeDleRizeniAsync(request);
        }
        
        public System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujCenoveUdajeDleRizeniAsync(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujCenoveUdajeDleRizeniRequestType GenerujCenoveUdajeDleRizeniRequest1) {
            generujCenoveUdajeDleRizeniRequest inValue = new generujCenoveUdajeDleRizeniRequest();
            inValue.GenerujCenoveUdajeDleRizeniRequest1 = GenerujCenoveUdajeDleRizeniRequest1;
            return ((sestavy)(this)).generujCenoveUdajeDleRizeniAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        generujCenoveUdajeDleNemovitostiResponse sestavy.generujCenoveUdajeDleKu(generujCenoveUdajeDleKuRequest request) {
            return base.Channel.generujCenoveUdajeDleKu(request);
        }
        
        public WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujSestavuResponseType generujCenoveUdajeDleKu(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujCenoveUdajeDleKuRequestType GenerujCenoveUdajeDleKuRequest1) {
            generujCenoveUdajeDleKuRequest inValue = new generujCenoveUdajeDleKuRequest();
            inValue.GenerujCenoveUdajeDleKuRequest1 = GenerujCenoveUdajeDleKuRequest1;
            generujCenoveUdajeDleNemovitostiResponse retVal = ((sestavy)(this)).generujCenoveUdajeDleKu(inValue);
            return retVal.GenerujSestavuResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujCenoveUdajeDleKuAsync(generujCenoveUdajeDleKuRequest request) {
            return base.Channel.generujCenoveUdajeDleKuAsync(request);
        }
        
        public System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujCenoveUdajeDleKuAsync(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujCenoveUdajeDleKuRequestType GenerujCenoveUdajeDleKuRequest1) {
            generujCenoveUdajeDleKuRequest inValue = new generujCenoveUdajeDleKuRequest();
            inValue.GenerujCenoveUdajeDleKuRequest1 = GenerujCenoveUdajeDleKuRequest1;
            return ((sestavy)(this)).generujCenoveUdajeDleKuAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        generujCenoveUdajeDleNemovitostiResponse sestavy.generujEvidenciPravProOsobu(generujEvidenciPravProOsobuRequest request) {
            return base.Channel.generujEvidenciPravProOsobu(request);
        }
        
        public WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujSestavuResponseType generujEvidenciPravProOsobu(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujEvidenciPravProOsobuRequestType GenerujEvidenciPravProOsobuRequest1) {
            generujEvidenciPravProOsobuRequest inValue = new generujEvidenciPravProOsobuRequest();
            inValue.GenerujEvidenciPravProOsobuRequest1 = GenerujEvidenciPravProOsobuRequest1;
            generujCenoveUdajeDleNemovitostiResponse retVal = ((sestavy)(this)).generujEvidenciPravProOsobu(inValue);
            return retVal.GenerujSestavuResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujEvidenciPravProOsobuAsync(generujEvidenciPravProOsobuRequest request) {
            return base.Channel.generujEvidenciPravProOsobuAsync(request);
        }
        
        public System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujEvidenciPravProOsobuAsync(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujEvidenciPravProOsobuRequestType GenerujEvidenciPravProOsobuRequest1) {
            generujEvidenciPravProOsobuRequest inValue = new generujEvidenciPravProOsobuRequest();
            inValue.GenerujEvidenciPravProOsobuRequest1 = GenerujEvidenciPravProOsobuRequest1;
            return ((sestavy)(this)).generujEvidenciPravProOsobuAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        generujCenoveUdajeDleNemovitostiResponse sestavy.generujInfoOBodech(generujInfoOBodechRequest request) {
            return base.Channel.generujInfoOBodech(request);
        }
        
        public WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujSestavuResponseType generujInfoOBodech(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujInfoOBodechRequestType GenerujInfoOBodechRequest1) {
            generujInfoOBodechRequest inValue = new generujInfoOBodechRequest();
            inValue.GenerujInfoOBodechRequest1 = GenerujInfoOBodechRequest1;
            generujCenoveUdajeDleNemovitostiResponse retVal = ((sestavy)(this)).generujInfoOBodech(inValue);
            return retVal.GenerujSestavuResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujInfoOBodechAsync(generujInfoOBodechRequest request) {
            return base.Channel.generujInfoOBodechAsync(request);
        }
        
        public System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujInfoOBodechAsync(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujInfoOBodechRequestType GenerujInfoOBodechRequest1) {
            generujInfoOBodechRequest inValue = new generujInfoOBodechRequest();
            inValue.GenerujInfoOBodechRequest1 = GenerujInfoOBodechRequest1;
            return ((sestavy)(this)).generujInfoOBodechAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        generujCenoveUdajeDleNemovitostiResponse sestavy.generujInfoOJednotkach(generujInfoOJednotkachRequest request) {
            return base.Channel.generujInfoOJednotkach(request);
        }
        
        public WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujSestavuResponseType generujInfoOJednotkach(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujInfoOJednotkachRequestType GenerujInfoOJednotkachRequest1) {
            generujInfoOJednotkachRequest inValue = new generujInfoOJednotkachRequest();
            inValue.GenerujInfoOJednotkachRequest1 = GenerujInfoOJednotkachRequest1;
            generujCenoveUdajeDleNemovitostiResponse retVal = ((sestavy)(this)).generujInfoOJednotkach(inValue);
            return retVal.GenerujSestavuResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujInfoOJednotkachAsync(generujInfoOJednotkachRequest request) {
            return base.Channel.generujInfoOJednotkachAsync(request);
        }
        
        public System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujInfoOJednotkachAsync(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujInfoOJednotkachRequestType GenerujInfoOJednotkachRequest1) {
            generujInfoOJednotkachRequest inValue = new generujInfoOJednotkachRequest();
            inValue.GenerujInfoOJednotkachRequest1 = GenerujInfoOJednotkachRequest1;
            return ((sestavy)(this)).generujInfoOJednotkachAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        generujCenoveUdajeDleNemovitostiResponse sestavy.generujInfoOParcelach(generujInfoOParcelachRequest request) {
            return base.Channel.generujInfoOParcelach(request);
        }
        
        public WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujSestavuResponseType generujInfoOParcelach(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujInfoOParcelachRequestType GenerujInfoOParcelachRequest1) {
            generujInfoOParcelachRequest inValue = new generujInfoOParcelachRequest();
            inValue.GenerujInfoOParcelachRequest1 = GenerujInfoOParcelachRequest1;
            generujCenoveUdajeDleNemovitostiResponse retVal = ((sestavy)(this)).generujInfoOParcelach(inValue);
            return retVal.GenerujSestavuResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujInfoOParcelachAsync(generujInfoOParcelachRequest request) {
            return base.Channel.generujInfoOParcelachAsync(request);
        }
        
        public System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujInfoOParcelachAsync(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujInfoOParcelachRequestType GenerujInfoOParcelachRequest1) {
            generujInfoOParcelachRequest inValue = new generujInfoOParcelachRequest();
            inValue.GenerujInfoOParcelachRequest1 = GenerujInfoOParcelachRequest1;
            return ((sestavy)(this)).generujInfoOParcelachAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        generujCenoveUdajeDleNemovitostiResponse sestavy.generujInfoORizeni(generujInfoORizeniRequest request) {
            return base.Channel.generujInfoORizeni(request);
        }
        
        public WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujSestavuResponseType generujInfoORizeni(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujInfoORizeniRequestType GenerujInfoORizeniRequest1) {
            generujInfoORizeniRequest inValue = new generujInfoORizeniRequest();
            inValue.GenerujInfoORizeniRequest1 = GenerujInfoORizeniRequest1;
            generujCenoveUdajeDleNemovitostiResponse retVal = ((sestavy)(this)).generujInfoORizeni(inValue);
            return retVal.GenerujSestavuResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujInfoORizeniAsync(generujInfoORizeniRequest request) {
            return base.Channel.generujInfoORizeniAsync(request);
        }
        
        public System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujInfoORizeniAsync(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujInfoORizeniRequestType GenerujInfoORizeniRequest1) {
            generujInfoORizeniRequest inValue = new generujInfoORizeniRequest();
            inValue.GenerujInfoORizeniRequest1 = GenerujInfoORizeniRequest1;
            return ((sestavy)(this)).generujInfoORizeniAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        generujCenoveUdajeDleNemovitostiResponse sestavy.generujInfoOStavbach(generujInfoOStavbachRequest request) {
            return base.Channel.generujInfoOStavbach(request);
        }
        
        public WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujSestavuResponseType generujInfoOStavbach(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujInfoOStavbachRequestType GenerujInfoOStavbachRequest1) {
            generujInfoOStavbachRequest inValue = new generujInfoOStavbachRequest();
            inValue.GenerujInfoOStavbachRequest1 = GenerujInfoOStavbachRequest1;
            generujCenoveUdajeDleNemovitostiResponse retVal = ((sestavy)(this)).generujInfoOStavbach(inValue);
            return retVal.GenerujSestavuResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujInfoOStavbachAsync(generujInfoOStavbachRequest request) {
            return base.Channel.generujInfoOStavbachAsync(request);
        }
        
        public System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujInfoOStavbachAsync(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujInfoOStavbachRequestType GenerujInfoOStavbachRequest1) {
            generujInfoOStavbachRequest inValue = new generujInfoOStavbachRequest();
            inValue.GenerujInfoOStavbachRequest1 = GenerujInfoOStavbachRequest1;
            return ((sestavy)(this)).generujInfoOStavbachAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        generujCenoveUdajeDleNemovitostiResponse sestavy.generujLV(generujLVRequest request) {
            return base.Channel.generujLV(request);
        }
        
        public WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujSestavuResponseType generujLV(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujLVRequestType GenerujLVRequest1) {
            generujLVRequest inValue = new generujLVRequest();
            inValue.GenerujLVRequest1 = GenerujLVRequest1;
            generujCenoveUdajeDleNemovitostiResponse retVal = ((sestavy)(this)).generujLV(inValue);
            return retVal.GenerujSestavuResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujLVAsync(generujLVRequest request) {
            return base.Channel.generujLVAsync(request);
        }
        
        public System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujLVAsync(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujLVRequestType GenerujLVRequest1) {
            generujLVRequest inValue = new generujLVRequest();
            inValue.GenerujLVRequest1 = GenerujLVRequest1;
            return ((sestavy)(this)).generujLVAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        generujCenoveUdajeDleNemovitostiResponse sestavy.generujLVPresOS(generujLVPresOSRequest request) {
            return base.Channel.generujLVPresOS(request);
        }
        
        public WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujSestavuResponseType generujLVPresOS(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujLVPresOSRequestType GenerujLVPresOSRequest1) {
            generujLVPresOSRequest inValue = new generujLVPresOSRequest();
            inValue.GenerujLVPresOSRequest1 = GenerujLVPresOSRequest1;
            generujCenoveUdajeDleNemovitostiResponse retVal = ((sestavy)(this)).generujLVPresOS(inValue);
            return retVal.GenerujSestavuResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujLVPresOSAsync(generujLVPresOSRequest request) {
            return base.Channel.generujLVPresOSAsync(request);
        }
        
        public System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujLVPresOSAsync(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujLVPresOSRequestType GenerujLVPresOSRequest1) {
            generujLVPresOSRequest inValue = new generujLVPresOSRequest();
            inValue.GenerujLVPresOSRequest1 = GenerujLVPresOSRequest1;
            return ((sestavy)(this)).generujLVPresOSAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        generujCenoveUdajeDleNemovitostiResponse sestavy.generujLVPresObjekty(generujLVPresObjektyRequest request) {
            return base.Channel.generujLVPresObjekty(request);
        }
        
        public WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujSestavuResponseType generujLVPresObjekty(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujLVPresObjektyRequestType GenerujLVPresObjektyRequest1) {
            generujLVPresObjektyRequest inValue = new generujLVPresObjektyRequest();
            inValue.GenerujLVPresObjektyRequest1 = GenerujLVPresObjektyRequest1;
            generujCenoveUdajeDleNemovitostiResponse retVal = ((sestavy)(this)).generujLVPresObjekty(inValue);
            return retVal.GenerujSestavuResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujLVPresObjektyAsync(generujLVPresObjektyRequest request) {
            return base.Channel.generujLVPresObjektyAsync(request);
        }
        
        public System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujLVPresObjektyAsync(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujLVPresObjektyRequestType GenerujLVPresObjektyRequest1) {
            generujLVPresObjektyRequest inValue = new generujLVPresObjektyRequest();
            inValue.GenerujLVPresObjektyRequest1 = GenerujLVPresObjektyRequest1;
            return ((sestavy)(this)).generujLVPresObjektyAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        generujCenoveUdajeDleNemovitostiResponse sestavy.generujLVZjednodusene(generujLVZjednoduseneRequest request) {
            return base.Channel.generujLVZjednodusene(request);
        }
        
        public WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujSestavuResponseType generujLVZjednodusene(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujLVZjednoduseneRequestType GenerujLVZjednoduseneRequest1) {
            generujLVZjednoduseneRequest inValue = new generujLVZjednoduseneRequest();
            inValue.GenerujLVZjednoduseneRequest1 = GenerujLVZjednoduseneRequest1;
            generujCenoveUdajeDleNemovitostiResponse retVal = ((sestavy)(this)).generujLVZjednodusene(inValue);
            return retVal.GenerujSestavuResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujLVZjednoduseneAsync(generujLVZjednoduseneRequest request) {
            return base.Channel.generujLVZjednoduseneAsync(request);
        }
        
        public System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujLVZjednoduseneAsync(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujLVZjednoduseneRequestType GenerujLVZjednoduseneRequest1) {
            generujLVZjednoduseneRequest inValue = new generujLVZjednoduseneRequest();
            inValue.GenerujLVZjednoduseneRequest1 = GenerujLVZjednoduseneRequest1;
            return ((sestavy)(this)).generujLVZjednoduseneAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        generujCenoveUdajeDleNemovitostiResponse sestavy.generujMapu(generujMapuRequest request) {
            return base.Channel.generujMapu(request);
        }
        
        public WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujSestavuResponseType generujMapu(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujMapuRequestType GenerujMapuRequest1) {
            generujMapuRequest inValue = new generujMapuRequest();
            inValue.GenerujMapuRequest1 = GenerujMapuRequest1;
            generujCenoveUdajeDleNemovitostiResponse retVal = ((sestavy)(this)).generujMapu(inValue);
            return retVal.GenerujSestavuResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujMapuAsync(generujMapuRequest request) {
            return base.Channel.generujMapuAsync(request);
        }
        
        public System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujMapuAsync(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujMapuRequestType GenerujMapuRequest1) {
            generujMapuRequest inValue = new generujMapuRequest();
            inValue.GenerujMapuRequest1 = GenerujMapuRequest1;
            return ((sestavy)(this)).generujMapuAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        generujCenoveUdajeDleNemovitostiResponse sestavy.generujPrehledVlastnictvi(generujPrehledVlastnictviRequest request) {
            return base.Channel.generujPrehledVlastnictvi(request);
        }
        
        public WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujSestavuResponseType generujPrehledVlastnictvi(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujPrehledVlastnictviRequestType GenerujPrehledVlastnictviRequest1) {
            generujPrehledVlastnictviRequest inValue = new generujPrehledVlastnictviRequest();
            inValue.GenerujPrehledVlastnictviRequest1 = GenerujPrehledVlastnictviRequest1;
            generujCenoveUdajeDleNemovitostiResponse retVal = ((sestavy)(this)).generujPrehledVlastnictvi(inValue);
            return retVal.GenerujSestavuResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.generujPrehledVlastnictviAsync(generujPrehledVlastnictviRequest request) {
            return base.Channel.generujPrehledVlastnictviAsync(request);
        }
        
        public System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> generujPrehledVlastnictviAsync(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujPrehledVlastnictviRequestType GenerujPrehledVlastnictviRequest1) {
            generujPrehledVlastnictviRequest inValue = new generujPrehledVlastnictviRequest();
            inValue.GenerujPrehledVlastnictviRequest1 = GenerujPrehledVlastnictviRequest1;
            return ((sestavy)(this)).generujPrehledVlastnictviAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        generujCenoveUdajeDleNemovitostiResponse sestavy.seznamSestav(seznamSestavRequest request) {
            return base.Channel.seznamSestav(request);
        }
        
        public WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujSestavuResponseType seznamSestav(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.SeznamSestavRequestType SeznamSestavRequest1) {
            seznamSestavRequest inValue = new seznamSestavRequest();
            inValue.SeznamSestavRequest1 = SeznamSestavRequest1;
            generujCenoveUdajeDleNemovitostiResponse retVal = ((sestavy)(this)).seznamSestav(inValue);
            return retVal.GenerujSestavuResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.seznamSestavAsync(seznamSestavRequest request) {
            return base.Channel.seznamSestavAsync(request);
        }
        
        public System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> seznamSestavAsync(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.SeznamSestavRequestType SeznamSestavRequest1) {
            seznamSestavRequest inValue = new seznamSestavRequest();
            inValue.SeznamSestavRequest1 = SeznamSestavRequest1;
            return ((sestavy)(this)).seznamSestavAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        generujCenoveUdajeDleNemovitostiResponse sestavy.smazSestavu(smazSestavuRequest request) {
            return base.Channel.smazSestavu(request);
        }
        
        public WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujSestavuResponseType smazSestavu(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.SmazSestavuRequestType SmazSestavuRequest1) {
            smazSestavuRequest inValue = new smazSestavuRequest();
            inValue.SmazSestavuRequest1 = SmazSestavuRequest1;
            generujCenoveUdajeDleNemovitostiResponse retVal = ((sestavy)(this)).smazSestavu(inValue);
            return retVal.GenerujSestavuResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.smazSestavuAsync(smazSestavuRequest request) {
            return base.Channel.smazSestavuAsync(request);
        }
        
        public System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> smazSestavuAsync(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.SmazSestavuRequestType SmazSestavuRequest1) {
            smazSestavuRequest inValue = new smazSestavuRequest();
            inValue.SmazSestavuRequest1 = SmazSestavuRequest1;
            return ((sestavy)(this)).smazSestavuAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        generujCenoveUdajeDleNemovitostiResponse sestavy.vratSestavu(vratSestavuRequest request) {
            return base.Channel.vratSestavu(request);
        }
        
        public WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujSestavuResponseType vratSestavu(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.VratSestavuRequestType VratSestavuRequest1) {
            vratSestavuRequest inValue = new vratSestavuRequest();
            inValue.VratSestavuRequest1 = VratSestavuRequest1;
            generujCenoveUdajeDleNemovitostiResponse retVal = ((sestavy)(this)).vratSestavu(inValue);
            return retVal.GenerujSestavuResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.vratSestavuAsync(vratSestavuRequest request) {
            return base.Channel.vratSestavuAsync(request);
        }
        
        public System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> vratSestavuAsync(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.VratSestavuRequestType VratSestavuRequest1) {
            vratSestavuRequest inValue = new vratSestavuRequest();
            inValue.VratSestavuRequest1 = VratSestavuRequest1;
            return ((sestavy)(this)).vratSestavuAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        generujCenoveUdajeDleNemovitostiResponse sestavy.vypisUctu(vypisUctuRequest request) {
            return base.Channel.vypisUctu(request);
        }
        
        public WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujSestavuResponseType vypisUctu(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.VypisUctuRequestType VypisUctuRequest1) {
            vypisUctuRequest inValue = new vypisUctuRequest();
            inValue.VypisUctuRequest1 = VypisUctuRequest1;
            generujCenoveUdajeDleNemovitostiResponse retVal = ((sestavy)(this)).vypisUctu(inValue);
            return retVal.GenerujSestavuResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> sestavy.vypisUctuAsync(vypisUctuRequest request) {
            return base.Channel.vypisUctuAsync(request);
        }
        
        public System.Threading.Tasks.Task<generujCenoveUdajeDleNemovitostiResponse> vypisUctuAsync(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.VypisUctuRequestType VypisUctuRequest1) {
            vypisUctuRequest inValue = new vypisUctuRequest();
            inValue.VypisUctuRequest1 = VypisUctuRequest1;
            return ((sestavy)(this)).vypisUctuAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        generujInfoOPravuStavbyResponse sestavy.generujInfoOPravuStavby(generujInfoOPravuStavbyRequest request) {
            return base.Channel.generujInfoOPravuStavby(request);
        }
        
        public WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujSestavuResponseType generujInfoOPravuStavby(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujInfoOPravuStavbyRequestType GenerujInfoOPravuStavbyRequest1) {
            generujInfoOPravuStavbyRequest inValue = new generujInfoOPravuStavbyRequest();
            inValue.GenerujInfoOPravuStavbyRequest1 = GenerujInfoOPravuStavbyRequest1;
            generujInfoOPravuStavbyResponse retVal = ((sestavy)(this)).generujInfoOPravuStavby(inValue);
            return retVal.GenerujSestavuResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<generujInfoOPravuStavbyResponse> sestavy.generujInfoOPravuStavbyAsync(generujInfoOPravuStavbyRequest request) {
            return base.Channel.generujInfoOPravuStavbyAsync(request);
        }
        
        public System.Threading.Tasks.Task<generujInfoOPravuStavbyResponse> generujInfoOPravuStavbyAsync(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujInfoOPravuStavbyRequestType GenerujInfoOPravuStavbyRequest1) {
            generujInfoOPravuStavbyRequest inValue = new generujInfoOPravuStavbyRequest();
            inValue.GenerujInfoOPravuStavbyRequest1 = GenerujInfoOPravuStavbyRequest1;
            return ((sestavy)(this)).generujInfoOPravuStavbyAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        generujVystupZeSbirkyListinResponse sestavy.generujVystupZeSbirkyListin(generujVystupZeSbirkyListinRequest request) {
            return base.Channel.generujVystupZeSbirkyListin(request);
        }
        
        public WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujSestavuResponseType generujVystupZeSbirkyListin(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujVystupZeSbirkyListinRequestType GenerujVystupZeSbirkyListinRequest1) {
            generujVystupZeSbirkyListinRequest inValue = new generujVystupZeSbirkyListinRequest();
            inValue.GenerujVystupZeSbirkyListinRequest1 = GenerujVystupZeSbirkyListinRequest1;
            generujVystupZeSbirkyListinResponse retVal = ((sestavy)(this)).generujVystupZeSbirkyListin(inValue);
            return retVal.GenerujSestavuResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<generujVystupZeSbirkyListinResponse> sestavy.generujVystupZeSbirkyListinAsync(generujVystupZeSbirkyListinRequest request) {
            return base.Channel.generujVystupZeSbirkyListinAsync(request);
        }
        
        public System.Threading.Tasks.Task<generujVystupZeSbirkyListinResponse> generujVystupZeSbirkyListinAsync(WELNEVEL.WSDPPlugin.GisService.EntityService.Sestavy.GenerujVystupZeSbirkyListinRequestType GenerujVystupZeSbirkyListinRequest1) {
            generujVystupZeSbirkyListinRequest inValue = new generujVystupZeSbirkyListinRequest();
            inValue.GenerujVystupZeSbirkyListinRequest1 = GenerujVystupZeSbirkyListinRequest1;
            return ((sestavy)(this)).generujVystupZeSbirkyListinAsync(inValue);
        }
    }
}
