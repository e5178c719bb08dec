namespace PrireRex.ObtaRa.HomcaLoginService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Serializable()]
    [System.Runtime.Serialization.DataContractAttribute(Name="CameraInfoInfo", Namespace="http://tempuri.org/")]
    public partial class CameraInfoInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CameraSNField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CameraINField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CameraMemoField;
        
        private byte CameraStatusField;
        
        private byte OperationTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SupportServiceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Camera_TypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Camera_ColorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Camera_AccessoriesField;
        
        private System.DateTime Camera_Production_DateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AgentIDField;
        
        private System.DateTime Camera_Sell_DateField;
        
        private bool Camera_ReturnedField;
        
        private System.DateTime Camera_Return_DateField;
        
        private bool Camera_ScrappedField;
        
        private System.DateTime Camera_Scrapped_DateField;
        
        private byte OnlineStatusField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CameraIPField;
        
        private int CameraPortField;
        
        private byte Access_TypeField;
        
        private int CIDField;
        
        private System.DateTime DateAndTimeField;
        
        private int AlarmAgencyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string INPasswordField;
        
        private int StockStatusField;
        
        private System.DateTime ShipinTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ShipinUserField;
        
        private System.DateTime ShipoutTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ShipoutUserField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CameraServerURLField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CameraServerPortField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AlertServerURLField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AlertServerPortField;
        
        private System.DateTime AcceptTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AcceptUserField;
        
        private int ReturnReasonField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ReturnMenoField;
        
        private System.DateTime ReturnTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ReturnUserField;
        
        private System.DateTime ReturnProcessTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ReturnProcessUserField;
        
        private System.DateTime SellTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SellerField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EquipAdminField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EquipPassField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string terminalSourceField;
        
        private int installModeField;
        
        private bool isForwardField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ForwardUIDField;
        
        private int DeviceTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DeviceSettingsField;
        
        private int maxconcurrentField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string CameraSN {
            get {
                return this.CameraSNField;
            }
            set {
                if ((object.ReferenceEquals(this.CameraSNField, value) != true)) {
                    this.CameraSNField = value;
                    this.RaisePropertyChanged("CameraSN");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string CameraIN {
            get {
                return this.CameraINField;
            }
            set {
                if ((object.ReferenceEquals(this.CameraINField, value) != true)) {
                    this.CameraINField = value;
                    this.RaisePropertyChanged("CameraIN");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string CameraMemo {
            get {
                return this.CameraMemoField;
            }
            set {
                if ((object.ReferenceEquals(this.CameraMemoField, value) != true)) {
                    this.CameraMemoField = value;
                    this.RaisePropertyChanged("CameraMemo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
        public byte CameraStatus {
            get {
                return this.CameraStatusField;
            }
            set {
                if ((this.CameraStatusField.Equals(value) != true)) {
                    this.CameraStatusField = value;
                    this.RaisePropertyChanged("CameraStatus");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
        public byte OperationType {
            get {
                return this.OperationTypeField;
            }
            set {
                if ((this.OperationTypeField.Equals(value) != true)) {
                    this.OperationTypeField = value;
                    this.RaisePropertyChanged("OperationType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string SupportService {
            get {
                return this.SupportServiceField;
            }
            set {
                if ((object.ReferenceEquals(this.SupportServiceField, value) != true)) {
                    this.SupportServiceField = value;
                    this.RaisePropertyChanged("SupportService");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string Camera_Type {
            get {
                return this.Camera_TypeField;
            }
            set {
                if ((object.ReferenceEquals(this.Camera_TypeField, value) != true)) {
                    this.Camera_TypeField = value;
                    this.RaisePropertyChanged("Camera_Type");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string Camera_Color {
            get {
                return this.Camera_ColorField;
            }
            set {
                if ((object.ReferenceEquals(this.Camera_ColorField, value) != true)) {
                    this.Camera_ColorField = value;
                    this.RaisePropertyChanged("Camera_Color");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=8)]
        public string Camera_Accessories {
            get {
                return this.Camera_AccessoriesField;
            }
            set {
                if ((object.ReferenceEquals(this.Camera_AccessoriesField, value) != true)) {
                    this.Camera_AccessoriesField = value;
                    this.RaisePropertyChanged("Camera_Accessories");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=9)]
        public System.DateTime Camera_Production_Date {
            get {
                return this.Camera_Production_DateField;
            }
            set {
                if ((this.Camera_Production_DateField.Equals(value) != true)) {
                    this.Camera_Production_DateField = value;
                    this.RaisePropertyChanged("Camera_Production_Date");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=10)]
        public string AgentID {
            get {
                return this.AgentIDField;
            }
            set {
                if ((object.ReferenceEquals(this.AgentIDField, value) != true)) {
                    this.AgentIDField = value;
                    this.RaisePropertyChanged("AgentID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=11)]
        public System.DateTime Camera_Sell_Date {
            get {
                return this.Camera_Sell_DateField;
            }
            set {
                if ((this.Camera_Sell_DateField.Equals(value) != true)) {
                    this.Camera_Sell_DateField = value;
                    this.RaisePropertyChanged("Camera_Sell_Date");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=12)]
        public bool Camera_Returned {
            get {
                return this.Camera_ReturnedField;
            }
            set {
                if ((this.Camera_ReturnedField.Equals(value) != true)) {
                    this.Camera_ReturnedField = value;
                    this.RaisePropertyChanged("Camera_Returned");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=13)]
        public System.DateTime Camera_Return_Date {
            get {
                return this.Camera_Return_DateField;
            }
            set {
                if ((this.Camera_Return_DateField.Equals(value) != true)) {
                    this.Camera_Return_DateField = value;
                    this.RaisePropertyChanged("Camera_Return_Date");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=14)]
        public bool Camera_Scrapped {
            get {
                return this.Camera_ScrappedField;
            }
            set {
                if ((this.Camera_ScrappedField.Equals(value) != true)) {
                    this.Camera_ScrappedField = value;
                    this.RaisePropertyChanged("Camera_Scrapped");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=15)]
        public System.DateTime Camera_Scrapped_Date {
            get {
                return this.Camera_Scrapped_DateField;
            }
            set {
                if ((this.Camera_Scrapped_DateField.Equals(value) != true)) {
                    this.Camera_Scrapped_DateField = value;
                    this.RaisePropertyChanged("Camera_Scrapped_Date");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=16)]
        public byte OnlineStatus {
            get {
                return this.OnlineStatusField;
            }
            set {
                if ((this.OnlineStatusField.Equals(value) != true)) {
                    this.OnlineStatusField = value;
                    this.RaisePropertyChanged("OnlineStatus");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=17)]
        public string CameraIP {
            get {
                return this.CameraIPField;
            }
            set {
                if ((object.ReferenceEquals(this.CameraIPField, value) != true)) {
                    this.CameraIPField = value;
                    this.RaisePropertyChanged("CameraIP");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=18)]
        public int CameraPort {
            get {
                return this.CameraPortField;
            }
            set {
                if ((this.CameraPortField.Equals(value) != true)) {
                    this.CameraPortField = value;
                    this.RaisePropertyChanged("CameraPort");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=19)]
        public byte Access_Type {
            get {
                return this.Access_TypeField;
            }
            set {
                if ((this.Access_TypeField.Equals(value) != true)) {
                    this.Access_TypeField = value;
                    this.RaisePropertyChanged("Access_Type");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=20)]
        public int CID {
            get {
                return this.CIDField;
            }
            set {
                if ((this.CIDField.Equals(value) != true)) {
                    this.CIDField = value;
                    this.RaisePropertyChanged("CID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=21)]
        public System.DateTime DateAndTime {
            get {
                return this.DateAndTimeField;
            }
            set {
                if ((this.DateAndTimeField.Equals(value) != true)) {
                    this.DateAndTimeField = value;
                    this.RaisePropertyChanged("DateAndTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=22)]
        public int AlarmAgency {
            get {
                return this.AlarmAgencyField;
            }
            set {
                if ((this.AlarmAgencyField.Equals(value) != true)) {
                    this.AlarmAgencyField = value;
                    this.RaisePropertyChanged("AlarmAgency");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=23)]
        public string INPassword {
            get {
                return this.INPasswordField;
            }
            set {
                if ((object.ReferenceEquals(this.INPasswordField, value) != true)) {
                    this.INPasswordField = value;
                    this.RaisePropertyChanged("INPassword");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=24)]
        public int StockStatus {
            get {
                return this.StockStatusField;
            }
            set {
                if ((this.StockStatusField.Equals(value) != true)) {
                    this.StockStatusField = value;
                    this.RaisePropertyChanged("StockStatus");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=25)]
        public System.DateTime ShipinTime {
            get {
                return this.ShipinTimeField;
            }
            set {
                if ((this.ShipinTimeField.Equals(value) != true)) {
                    this.ShipinTimeField = value;
                    this.RaisePropertyChanged("ShipinTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=26)]
        public string ShipinUser {
            get {
                return this.ShipinUserField;
            }
            set {
                if ((object.ReferenceEquals(this.ShipinUserField, value) != true)) {
                    this.ShipinUserField = value;
                    this.RaisePropertyChanged("ShipinUser");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=27)]
        public System.DateTime ShipoutTime {
            get {
                return this.ShipoutTimeField;
            }
            set {
                if ((this.ShipoutTimeField.Equals(value) != true)) {
                    this.ShipoutTimeField = value;
                    this.RaisePropertyChanged("ShipoutTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=28)]
        public string ShipoutUser {
            get {
                return this.ShipoutUserField;
            }
            set {
                if ((object.ReferenceEquals(this.ShipoutUserField, value) != true)) {
                    this.ShipoutUserField = value;
                    this.RaisePropertyChanged("ShipoutUser");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=29)]
        public string CameraServerURL {
            get {
                return this.CameraServerURLField;
            }
            set {
                if ((object.ReferenceEquals(this.CameraServerURLField, value) != true)) {
                    this.CameraServerURLField = value;
                    this.RaisePropertyChanged("CameraServerURL");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=30)]
        public string CameraServerPort {
            get {
                return this.CameraServerPortField;
            }
            set {
                if ((object.ReferenceEquals(this.CameraServerPortField, value) != true)) {
                    this.CameraServerPortField = value;
                    this.RaisePropertyChanged("CameraServerPort");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=31)]
        public string AlertServerURL {
            get {
                return this.AlertServerURLField;
            }
            set {
                if ((object.ReferenceEquals(this.AlertServerURLField, value) != true)) {
                    this.AlertServerURLField = value;
                    this.RaisePropertyChanged("AlertServerURL");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=32)]
        public string AlertServerPort {
            get {
                return this.AlertServerPortField;
            }
            set {
                if ((object.ReferenceEquals(this.AlertServerPortField, value) != true)) {
                    this.AlertServerPortField = value;
                    this.RaisePropertyChanged("AlertServerPort");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=33)]
        public System.DateTime AcceptTime {
            get {
                return this.AcceptTimeField;
            }
            set {
                if ((this.AcceptTimeField.Equals(value) != true)) {
                    this.AcceptTimeField = value;
                    this.RaisePropertyChanged("AcceptTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=34)]
        public string AcceptUser {
            get {
                return this.AcceptUserField;
            }
            set {
                if ((object.ReferenceEquals(this.AcceptUserField, value) != true)) {
                    this.AcceptUserField = value;
                    this.RaisePropertyChanged("AcceptUser");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=35)]
        public int ReturnReason {
            get {
                return this.ReturnReasonField;
            }
            set {
                if ((this.ReturnReasonField.Equals(value) != true)) {
                    this.ReturnReasonField = value;
                    this.RaisePropertyChanged("ReturnReason");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=36)]
        public string ReturnMeno {
            get {
                return this.ReturnMenoField;
            }
            set {
                if ((object.ReferenceEquals(this.ReturnMenoField, value) != true)) {
                    this.ReturnMenoField = value;
                    this.RaisePropertyChanged("ReturnMeno");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=37)]
        public System.DateTime ReturnTime {
            get {
                return this.ReturnTimeField;
            }
            set {
                if ((this.ReturnTimeField.Equals(value) != true)) {
                    this.ReturnTimeField = value;
                    this.RaisePropertyChanged("ReturnTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=38)]
        public string ReturnUser {
            get {
                return this.ReturnUserField;
            }
            set {
                if ((object.ReferenceEquals(this.ReturnUserField, value) != true)) {
                    this.ReturnUserField = value;
                    this.RaisePropertyChanged("ReturnUser");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=39)]
        public System.DateTime ReturnProcessTime {
            get {
                return this.ReturnProcessTimeField;
            }
            set {
                if ((this.ReturnProcessTimeField.Equals(value) != true)) {
                    this.ReturnProcessTimeField = value;
                    this.RaisePropertyChanged("ReturnProcessTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=40)]
        public string ReturnProcessUser {
            get {
                return this.ReturnProcessUserField;
            }
            set {
                if ((object.ReferenceEquals(this.ReturnProcessUserField, value) != true)) {
                    this.ReturnProcessUserField = value;
                    this.RaisePropertyChanged("ReturnProcessUser");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=41)]
        public System.DateTime SellTime {
            get {
                return this.SellTimeField;
            }
            set {
                if ((this.SellTimeField.Equals(value) != true)) {
                    this.SellTimeField = value;
                    this.RaisePropertyChanged("SellTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=42)]
        public string Seller {
            get {
                return this.SellerField;
            }
            set {
                if ((object.ReferenceEquals(this.SellerField, value) != true)) {
                    this.SellerField = value;
                    this.RaisePropertyChanged("Seller");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=43)]
        public string EquipAdmin {
            get {
                return this.EquipAdminField;
            }
            set {
                if ((object.ReferenceEquals(this.EquipAdminField, value) != true)) {
                    this.EquipAdminField = value;
                    this.RaisePropertyChanged("EquipAdmin");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=44)]
        public string EquipPass {
            get {
                return this.EquipPassField;
            }
            set {
                if ((object.ReferenceEquals(this.EquipPassField, value) != true)) {
                    this.EquipPassField = value;
                    this.RaisePropertyChanged("EquipPass");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=45)]
        public string terminalSource {
            get {
                return this.terminalSourceField;
            }
            set {
                if ((object.ReferenceEquals(this.terminalSourceField, value) != true)) {
                    this.terminalSourceField = value;
                    this.RaisePropertyChanged("terminalSource");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=46)]
        public int installMode {
            get {
                return this.installModeField;
            }
            set {
                if ((this.installModeField.Equals(value) != true)) {
                    this.installModeField = value;
                    this.RaisePropertyChanged("installMode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=47)]
        public bool isForward {
            get {
                return this.isForwardField;
            }
            set {
                if ((this.isForwardField.Equals(value) != true)) {
                    this.isForwardField = value;
                    this.RaisePropertyChanged("isForward");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=48)]
        public string ForwardUID {
            get {
                return this.ForwardUIDField;
            }
            set {
                if ((object.ReferenceEquals(this.ForwardUIDField, value) != true)) {
                    this.ForwardUIDField = value;
                    this.RaisePropertyChanged("ForwardUID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=49)]
        public int DeviceType {
            get {
                return this.DeviceTypeField;
            }
            set {
                if ((this.DeviceTypeField.Equals(value) != true)) {
                    this.DeviceTypeField = value;
                    this.RaisePropertyChanged("DeviceType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=50)]
        public string DeviceSettings {
            get {
                return this.DeviceSettingsField;
            }
            set {
                if ((object.ReferenceEquals(this.DeviceSettingsField, value) != true)) {
                    this.DeviceSettingsField = value;
                    this.RaisePropertyChanged("DeviceSettings");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=51)]
        public int maxconcurrent {
            get {
                return this.maxconcurrentField;
            }
            set {
                if ((this.maxconcurrentField.Equals(value) != true)) {
                    this.maxconcurrentField = value;
                    this.RaisePropertyChanged("maxconcurrent");
                }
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
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class QueryWebServiceRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="QueryWebService", Namespace="http://tempuri.org/", Order=0)]
        public PrireRex.ObtaRa.HomcaLoginService.QueryWebServiceRequestBody Body;
        
        public QueryWebServiceRequest() {
        }
        
        public QueryWebServiceRequest(PrireRex.ObtaRa.HomcaLoginService.QueryWebServiceRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class QueryWebServiceResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="QueryWebServiceResponse", Namespace="http://tempuri.org/", Order=0)]
        public PrireRex.ObtaRa.HomcaLoginService.QueryWebServiceResponseBody Body;
        
        public QueryWebServiceResponse() {
        }
        
        public QueryWebServiceResponse(PrireRex.ObtaRa.HomcaLoginService.QueryWebServiceResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class QueryWebServiceRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string terminalType;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string serialNo;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string opCode;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string queryCondition;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class QueryWebServiceResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string QueryWebServiceResult;
    }
    
    // WriteWebService and QueryWebServiceByDataSet have no caller in this tree, so their
    // parameters are not known: their message contracts carry no body members.
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class WriteWebServiceRequest {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class WriteWebServiceResponse {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class QueryWebServiceByDataSetRequest {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class QueryWebServiceByDataSetResponse {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class ObtaRaSoapClient : System.ServiceModel.ClientBase<PrireRex.ObtaRa.HomcaLoginService.ObtaRaSoap>, PrireRex.ObtaRa.HomcaLoginService.ObtaRaSoap {
        
        public ObtaRaSoapClient() {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PrireRex.ObtaRa.HomcaLoginService.QueryWebServiceResponse PrireRex.ObtaRa.HomcaLoginService.ObtaRaSoap.QueryWebService(PrireRex.ObtaRa.HomcaLoginService.QueryWebServiceRequest request) {
            return base.Channel.QueryWebService(request);
        }
        
        public string QueryWebService(string terminalType, string serialNo, string opCode, string queryCondition) {
            PrireRex.ObtaRa.HomcaLoginService.QueryWebServiceRequest inValue = new PrireRex.ObtaRa.HomcaLoginService.QueryWebServiceRequest();
            inValue.Body = new PrireRex.ObtaRa.HomcaLoginService.QueryWebServiceRequestBody();
            inValue.Body.terminalType = terminalType;
            inValue.Body.serialNo = serialNo;
            inValue.Body.opCode = opCode;
            inValue.Body.queryCondition = queryCondition;
            PrireRex.ObtaRa.HomcaLoginService.QueryWebServiceResponse retVal = ((PrireRex.ObtaRa.HomcaLoginService.ObtaRaSoap)(this)).QueryWebService(inValue);
            return retVal.Body.QueryWebServiceResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PrireRex.ObtaRa.HomcaLoginService.WriteWebServiceResponse PrireRex.ObtaRa.HomcaLoginService.ObtaRaSoap.WriteWebService(PrireRex.ObtaRa.HomcaLoginService.WriteWebServiceRequest request) {
            return base.Channel.WriteWebService(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PrireRex.ObtaRa.HomcaLoginService.QueryWebServiceByDataSetResponse PrireRex.ObtaRa.HomcaLoginService.ObtaRaSoap.QueryWebServiceByDataSet(PrireRex.ObtaRa.HomcaLoginService.QueryWebServiceByDataSetRequest request) {
            return base.Channel.QueryWebServiceByDataSet(request);
        }
    }
}
#pragma warning restore 1591
