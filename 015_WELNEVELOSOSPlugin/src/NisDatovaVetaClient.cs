using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;
using System.Threading.Tasks;

[GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[DebuggerStepThroughAttribute()]
public class NisDatovaVetaClient : System.ServiceModel.ClientBase<NisDatovaVeta>, NisDatovaVeta {
    
    public NisDatovaVetaClient() {
    }
    
    public NisDatovaVetaClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress) {
    }
    
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    prijmoutSaPResponse NisDatovaVeta.prijmoutSaP(prijmoutSaPRequest request) {
        return base.Channel.prijmoutSaP(request);
    }
    
    public OK prijmoutSaP(NisMessageSaP nisMessageSaP) {
        prijmoutSaPRequest inValue = new prijmoutSaPRequest();
        inValue.nisMessageSaP = nisMessageSaP;
        prijmoutSaPResponse retVal = ((NisDatovaVeta)(this)).prijmoutSaP(inValue);
        return retVal.okResponse;
    }
    
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    System.Threading.Tasks.Task<prijmoutSaPResponse> NisDatovaVeta.prijmoutSaPAsync(prijmoutSaPRequest request) {
        return base.Channel.prijmoutSaPAsync(request);
    }
    
    public System.Threading.Tasks.Task<prijmoutSaPResponse> prijmoutSaPAsync(NisMessageSaP nisMessageSaP) {
        prijmoutSaPRequest inValue = new prijmoutSaPRequest();
        inValue.nisMessageSaP = nisMessageSaP;
        return ((NisDatovaVeta)(this)).prijmoutSaPAsync(inValue);
    }
    
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    prijmoutSaPResponse NisDatovaVeta.prijmoutOperacniSituace(prijmoutOperacniSituaceRequest request) {
        return base.Channel.prijmoutOperacniSituace(request);
    }
    
    public OK prijmoutOperacniSituace(NisMessageOperacniSituace nisMessageOperacniSituace) {
        prijmoutOperacniSituaceRequest inValue = new prijmoutOperacniSituaceRequest();
        inValue.nisMessageOperacniSituace = nisMessageOperacniSituace;
        prijmoutSaPResponse retVal = ((NisDatovaVeta)(this)).prijmoutOperacniSituace(inValue);
        return retVal.okResponse;
    }
    
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    System.Threading.Tasks.Task<prijmoutSaPResponse> NisDatovaVeta.prijmoutOperacniSituaceAsync(prijmoutOperacniSituaceRequest request) {
        return base.Channel.prijmoutOperacniSituaceAsync(request);
    }
    
    public System.Threading.Tasks.Task<prijmoutSaPResponse> prijmoutOperacniSituaceAsync(NisMessageOperacniSituace nisMessageOperacniSituace) {
        prijmoutOperacniSituaceRequest inValue = new prijmoutOperacniSituaceRequest();
        inValue.nisMessageOperacniSituace = nisMessageOperacniSituace;
        return ((NisDatovaVeta)(this)).prijmoutOperacniSituaceAsync(inValue);
    }
    
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    prijmoutSaPResponse NisDatovaVeta.prijmoutUdalost(prijmoutUdalostRequest request) {
        return base.Channel.prijmoutUdalost(request);
    }
    
    public OK prijmoutUdalost(NisMessageUdalost nisMessageUdalost) {
        prijmoutUdalostRequest inValue = new prijmoutUdalostRequest();
        inValue.nisMessageUdalost = nisMessageUdalost;
        prijmoutSaPResponse retVal = ((NisDatovaVeta)(this)).prijmoutUdalost(inValue);
        return retVal.okResponse;
    }
    
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    System.Threading.Tasks.Task<prijmoutSaPResponse> NisDatovaVeta.prijmoutUdalostAsync(prijmoutUdalostRequest request) {
        return base.Channel.prijmoutUdalostAsync(request);
    }
    
    public System.Threading.Tasks.Task<prijmoutSaPResponse> prijmoutUdalostAsync(NisMessageUdalost nisMessageUdalost) {
        prijmoutUdalostRequest inValue = new prijmoutUdalostRequest();
        inValue.nisMessageUdalost = nisMessageUdalost;
        return ((NisDatovaVeta)(this)).prijmoutUdalostAsync(inValue);
    }
    
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    prijmoutSaPResponse NisDatovaVeta.prijmoutZadostOZaslaniCiselniku(prijmoutZadostOZaslaniCiselnikuRequest request) {
        return base.Channel.prijmoutZadostOZaslaniCiselniku(request);
    }
    
    public OK prijmoutZadostOZaslaniCiselniku(NisMessageZadostOZaslaniCiselniku nisMessageZadostOZaslaniCiselniku) {
        prijmoutZadostOZaslaniCiselnikuRequest inValue = new prijmoutZadostOZaslaniCiselnikuRequest();
        inValue.nisMessageZadostOZaslaniCiselniku = nisMessageZadostOZaslaniCiselniku;
        prijmoutSaPResponse retVal = ((NisDatovaVeta)(this)).prijmoutZadostOZaslaniCiselniku(inValue);
        return retVal.okResponse;
    }
    
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    System.Threading.Tasks.Task<prijmoutSaPResponse> NisDatovaVeta.prijmoutZadostOZaslaniCiselnikuAsync(prijmoutZadostOZaslaniCiselnikuRequest request) {
        return base.Channel.prijmoutZadostOZaslaniCiselnikuAsync(request);
    }
    
    public System.Threading.Tasks.Task<prijmoutSaPResponse> prijmoutZadostOZaslaniCiselnikuAsync(NisMessageZadostOZaslaniCiselniku nisMessageZadostOZaslaniCiselniku) {
        prijmoutZadostOZaslaniCiselnikuRequest inValue = new prijmoutZadostOZaslaniCiselnikuRequest();
        inValue.nisMessageZadostOZaslaniCiselniku = nisMessageZadostOZaslaniCiselniku;
        return ((NisDatovaVeta)(this)).prijmoutZadostOZaslaniCiselnikuAsync(inValue);
    }
    
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    prijmoutSaPResponse NisDatovaVeta.prijmoutZadostOAktualniStavMu(prijmoutZadostOAktualniStavMuRequest request) {
        return base.Channel.prijmoutZadostOAktualniStavMu(request);
    }
    
    public OK prijmoutZadostOAktualniStavMu(NisMessageZadostOAktualniStavMu nisMessageZadostOAktualniStavMu) {
        prijmoutZadostOAktualniStavMuRequest inValue = new prijmoutZadostOAktualniStavMuRequest();
        inValue.nisMessageZadostOAktualniStavMu = nisMessageZadostOAktualniStavMu;
        prijmoutSaPResponse retVal = ((NisDatovaVeta)(this)).prijmoutZadostOAktualniStavMu(inValue);
        return retVal.okResponse;
    }
    
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    System.Threading.Tasks.Task<prijmoutSaPResponse> NisDatovaVeta.prijmoutZadostOAktualniStavMuAsync(prijmoutZadostOAktualniStavMuRequest request) {
        return base.Channel.prijmoutZadostOAktualniStavMuAsync(request);
    }
    
    public System.Threading.Tasks.Task<prijmoutSaPResponse> prijmoutZadostOAktualniStavMuAsync(NisMessageZadostOAktualniStavMu nisMessageZadostOAktualniStavMu) {
        prijmoutZadostOAktualniStavMuRequest inValue = new prijmoutZadostOAktualniStavMuRequest();
        inValue.nisMessageZadostOAktualniStavMu = nisMessageZadostOAktualniStavMu;
        return ((NisDatovaVeta)(this)).prijmoutZadostOAktualniStavMuAsync(inValue);
    }
    
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    isAliveResponse NisDatovaVeta.isAlive(isAliveRequest request) {
        return base.Channel.isAlive(request);
    }
    
    public AliveResponse isAlive(AliveRequest aliveRequest) {
        isAliveRequest inValue = new isAliveRequest();
        inValue.aliveRequest = aliveRequest;
        isAliveResponse retVal = ((NisDatovaVeta)(this)).isAlive(inValue);
        return retVal.aliveResponse;
    }
    
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    System.Threading.Tasks.Task<isAliveResponse> NisDatovaVeta.isAliveAsync(isAliveRequest request) {
        return base.Channel.isAliveAsync(request);
    }
    
    public System.Threading.Tasks.Task<isAliveResponse> isAliveAsync(AliveRequest aliveRequest) {
        isAliveRequest inValue = new isAliveRequest();
        inValue.aliveRequest = aliveRequest;
        return ((NisDatovaVeta)(this)).isAliveAsync(inValue);
    }
    
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    isAliveResponse NisDatovaVeta.monitoringOr(monitoringOrRequest1 request) {
        return base.Channel.monitoringOr(request);
    }
    
    public AliveResponse monitoringOr(MonitoringOrRequest monitoringOrRequest) {
        monitoringOrRequest1 inValue = new monitoringOrRequest1();
        inValue.monitoringOrRequest = monitoringOrRequest;
        isAliveResponse retVal = ((NisDatovaVeta)(this)).monitoringOr(inValue);
        return retVal.aliveResponse;
    }
    
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    System.Threading.Tasks.Task<isAliveResponse> NisDatovaVeta.monitoringOrAsync(monitoringOrRequest1 request) {
        return base.Channel.monitoringOrAsync(request);
    }
    
    public System.Threading.Tasks.Task<isAliveResponse> monitoringOrAsync(MonitoringOrRequest monitoringOrRequest) {
        monitoringOrRequest1 inValue = new monitoringOrRequest1();
        inValue.monitoringOrRequest = monitoringOrRequest;
        return ((NisDatovaVeta)(this)).monitoringOrAsync(inValue);
    }
}
