namespace PrireRex.ObtaRa.ZalnevanAlarmService {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="HomcaAlarmService.AlarmServiceSoap")]
    public interface AlarmServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Action", ReplyAction="*")]
        ActionResponse Action(ActionRequest request);
    }
}
