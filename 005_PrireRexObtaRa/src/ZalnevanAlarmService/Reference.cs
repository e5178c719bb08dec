namespace PrireRex.ObtaRa.ZalnevanAlarmService {
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class ActionRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="Action", Namespace="http://tempuri.org/", Order=0)]
        public PrireRex.ObtaRa.ZalnevanAlarmService.ActionRequestBody Body;
        
        public ActionRequest() {
        }
        
        public ActionRequest(PrireRex.ObtaRa.ZalnevanAlarmService.ActionRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class ActionResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ActionResponse", Namespace="http://tempuri.org/", Order=0)]
        public PrireRex.ObtaRa.ZalnevanAlarmService.ActionResponseBody Body;
        
        public ActionResponse() {
        }
        
        public ActionResponse(PrireRex.ObtaRa.ZalnevanAlarmService.ActionResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class AlarmServiceSoapClient : System.ServiceModel.ClientBase<PrireRex.ObtaRa.ZalnevanAlarmService.AlarmServiceSoap>, PrireRex.ObtaRa.ZalnevanAlarmService.AlarmServiceSoap {
        
        public AlarmServiceSoapClient() {
        }
        
        public AlarmServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public AlarmServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AlarmServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AlarmServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PrireRex.ObtaRa.ZalnevanAlarmService.ActionResponse PrireRex.ObtaRa.ZalnevanAlarmService.AlarmServiceSoap.Action(PrireRex.ObtaRa.ZalnevanAlarmService.ActionRequest request) {
            return base.Channel.Action(request);
        }
        
        public string Action(string userInfo, int actionType, string data) {
            PrireRex.ObtaRa.ZalnevanAlarmService.ActionRequest inValue = new PrireRex.ObtaRa.ZalnevanAlarmService.ActionRequest();
            inValue.Body = new PrireRex.ObtaRa.ZalnevanAlarmService.ActionRequestBody();
            inValue.Body.userInfo = userInfo;
            inValue.Body.actionType = actionType;
            inValue.Body.data = data;
            PrireRex.ObtaRa.ZalnevanAlarmService.ActionResponse retVal = ((PrireRex.ObtaRa.ZalnevanAlarmService.AlarmServiceSoap)(this)).Action(inValue);
            return retVal.Body.ActionResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class ActionRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string userInfo;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int actionType;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string data;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class ActionResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ActionResult;
    }
}
#pragma warning restore 1591
