namespace PrireRex.ObtaRa.HomcaLoginService {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="HomcaLoginService.ObtaRaSoap")]
    public interface ObtaRaSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/QueryWebService", ReplyAction="*")]
        QueryWebServiceResponse QueryWebService(QueryWebServiceRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/WriteWebService", ReplyAction="*")]
        WriteWebServiceResponse WriteWebService(WriteWebServiceRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/QueryWebServiceByDataSet", ReplyAction="*")]
        QueryWebServiceByDataSetResponse QueryWebServiceByDataSet(QueryWebServiceByDataSetRequest request);
    }
}
