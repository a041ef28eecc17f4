#pragma warning disable 1591

namespace TelriVik.AppWebcInfoNotify.miws {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="miwsSoap", Namespace="http://service.example/miws/")]
    public class miws : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback encryptOperationCompleted;
        
        private System.Threading.SendOrPostCallback decryptOperationCompleted;
        
        private System.Threading.SendOrPostCallback errorOperationCompleted;
        
        private System.Threading.SendOrPostCallback maintenanceOperationCompleted;
        
        private System.Threading.SendOrPostCallback getSystemTimeOperationCompleted;
        
        private System.Threading.SendOrPostCallback chkLicenseKindOperationCompleted;
        
        private System.Threading.SendOrPostCallback getLicenseKindOperationCompleted;
        
        private System.Threading.SendOrPostCallback chkSerialKeyOperationCompleted;
        
        private System.Threading.SendOrPostCallback searchUserIdFromSerialOperationCompleted;
        
        private System.Threading.SendOrPostCallback setMediaCountOperationCompleted;
        
        private System.Threading.SendOrPostCallback getMediaCountAndBrokenCountOperationCompleted;
        
        private System.Threading.SendOrPostCallback athLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback chkCancelKeyOperationCompleted;
        
        private System.Threading.SendOrPostCallback creCancelKeyOperationCompleted;
        
        private System.Threading.SendOrPostCallback insLicenseDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback cncLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback delLicenseDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback delForceLicenseDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback athAgencyLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback cncAgencyLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback getDeviceProfileOperationCompleted;
        
        private System.Threading.SendOrPostCallback getSoftwareOperationCompleted;
        
        private System.Threading.SendOrPostCallback getFirmwareOperationCompleted;
        
        private System.Threading.SendOrPostCallback getFirmwareVerInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback setFirmwareLogOperationCompleted;
        
        private System.Threading.SendOrPostCallback createUserFileByXMLOperationCompleted;
        
        private System.Threading.SendOrPostCallback athUserInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback athAgencyUserInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback searchSoftwareOperationCompleted;
        
        private System.Threading.SendOrPostCallback searchProductOperationCompleted;
        
        private System.Threading.SendOrPostCallback searchDeviceProfileOperationCompleted;
        
        private System.Threading.SendOrPostCallback searchDeviceProfileKeyOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public miws() {
            this.Url = global::TelriVik.AppWebcInfoNotify.Properties.Settings.Default.AppWebcNotify_miws_miws;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event encryptCompletedEventHandler encryptCompleted;
        
        public event decryptCompletedEventHandler decryptCompleted;
        
        public event errorCompletedEventHandler errorCompleted;
        
        public event maintenanceCompletedEventHandler maintenanceCompleted;
        
        public event getSystemTimeCompletedEventHandler getSystemTimeCompleted;
        
        public event chkLicenseKindCompletedEventHandler chkLicenseKindCompleted;
        
        public event getLicenseKindCompletedEventHandler getLicenseKindCompleted;
        
        public event chkSerialKeyCompletedEventHandler chkSerialKeyCompleted;
        
        public event searchUserIdFromSerialCompletedEventHandler searchUserIdFromSerialCompleted;
        
        public event setMediaCountCompletedEventHandler setMediaCountCompleted;
        
        public event getMediaCountAndBrokenCountCompletedEventHandler getMediaCountAndBrokenCountCompleted;
        
        public event athLicenseCompletedEventHandler athLicenseCompleted;
        
        public event chkCancelKeyCompletedEventHandler chkCancelKeyCompleted;
        
        public event creCancelKeyCompletedEventHandler creCancelKeyCompleted;
        
        public event insLicenseDataCompletedEventHandler insLicenseDataCompleted;
        
        public event cncLicenseCompletedEventHandler cncLicenseCompleted;
        
        public event delLicenseDataCompletedEventHandler delLicenseDataCompleted;
        
        public event delForceLicenseDataCompletedEventHandler delForceLicenseDataCompleted;
        
        public event athAgencyLicenseCompletedEventHandler athAgencyLicenseCompleted;
        
        public event cncAgencyLicenseCompletedEventHandler cncAgencyLicenseCompleted;
        
        public event getDeviceProfileCompletedEventHandler getDeviceProfileCompleted;
        
        public event getSoftwareCompletedEventHandler getSoftwareCompleted;
        
        public event getFirmwareCompletedEventHandler getFirmwareCompleted;
        
        public event getFirmwareVerInfoCompletedEventHandler getFirmwareVerInfoCompleted;
        
        public event setFirmwareLogCompletedEventHandler setFirmwareLogCompleted;
        
        public event createUserFileByXMLCompletedEventHandler createUserFileByXMLCompleted;
        
        public event athUserInfoCompletedEventHandler athUserInfoCompleted;
        
        public event athAgencyUserInfoCompletedEventHandler athAgencyUserInfoCompleted;
        
        public event searchSoftwareCompletedEventHandler searchSoftwareCompleted;
        
        public event searchProductCompletedEventHandler searchProductCompleted;
        
        public event searchDeviceProfileCompletedEventHandler searchDeviceProfileCompleted;
        
        public event searchDeviceProfileKeyCompletedEventHandler searchDeviceProfileKeyCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/encrypt", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("outString")]
        public string encrypt(int flag, string inString, string localeID, out string errorID, out string errorMsg) {
            object[] results = this.Invoke("encrypt", new object[] {
                        flag,
                        inString,
                        localeID});
            errorID = ((string)(results[1]));
            errorMsg = ((string)(results[2]));
            return ((string)(results[0]));
        }
        
        public void encryptAsync(int flag, string inString, string localeID) {
            this.encryptAsync(flag, inString, localeID, null);
        }
        
        public void encryptAsync(int flag, string inString, string localeID, object userState) {
            if ((this.encryptOperationCompleted == null)) {
                this.encryptOperationCompleted = new System.Threading.SendOrPostCallback(this.OnencryptOperationCompleted);
            }
            this.InvokeAsync("encrypt", new object[] {
                        flag,
                        inString,
                        localeID}, this.encryptOperationCompleted, userState);
        }
        
        private void OnencryptOperationCompleted(object arg) {
            if ((this.encryptCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.encryptCompleted(this, new encryptCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/decrypt", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("outString")]
        public string decrypt(int flag, string inString, string localeID, out string errorID, out string errorMsg) {
            object[] results = this.Invoke("decrypt", new object[] {
                        flag,
                        inString,
                        localeID});
            errorID = ((string)(results[1]));
            errorMsg = ((string)(results[2]));
            return ((string)(results[0]));
        }
        
        public void decryptAsync(int flag, string inString, string localeID) {
            this.decryptAsync(flag, inString, localeID, null);
        }
        
        public void decryptAsync(int flag, string inString, string localeID, object userState) {
            if ((this.decryptOperationCompleted == null)) {
                this.decryptOperationCompleted = new System.Threading.SendOrPostCallback(this.OndecryptOperationCompleted);
            }
            this.InvokeAsync("decrypt", new object[] {
                        flag,
                        inString,
                        localeID}, this.decryptOperationCompleted, userState);
        }
        
        private void OndecryptOperationCompleted(object arg) {
            if ((this.decryptCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.decryptCompleted(this, new decryptCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/error", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("errorMsg")]
        public string error(string errorID, string localeID) {
            object[] results = this.Invoke("error", new object[] {
                        errorID,
                        localeID});
            return ((string)(results[0]));
        }
        
        public void errorAsync(string errorID, string localeID) {
            this.errorAsync(errorID, localeID, null);
        }
        
        public void errorAsync(string errorID, string localeID, object userState) {
            if ((this.errorOperationCompleted == null)) {
                this.errorOperationCompleted = new System.Threading.SendOrPostCallback(this.OnerrorOperationCompleted);
            }
            this.InvokeAsync("error", new object[] {
                        errorID,
                        localeID}, this.errorOperationCompleted, userState);
        }
        
        private void OnerrorOperationCompleted(object arg) {
            if ((this.errorCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.errorCompleted(this, new errorCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/maintenance", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("maintenanceFlag")]
        public int maintenance() {
            object[] results = this.Invoke("maintenance", new object[0]);
            return ((int)(results[0]));
        }
        
        public void maintenanceAsync() {
            this.maintenanceAsync(null);
        }
        
        public void maintenanceAsync(object userState) {
            if ((this.maintenanceOperationCompleted == null)) {
                this.maintenanceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnmaintenanceOperationCompleted);
            }
            this.InvokeAsync("maintenance", new object[0], this.maintenanceOperationCompleted, userState);
        }
        
        private void OnmaintenanceOperationCompleted(object arg) {
            if ((this.maintenanceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.maintenanceCompleted(this, new maintenanceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/getSystemTime", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getFlag")]
        public string getSystemTime(string localeID, out string systemTime, out string errorID, out string errorMsg) {
            object[] results = this.Invoke("getSystemTime", new object[] {
                        localeID});
            systemTime = ((string)(results[1]));
            errorID = ((string)(results[2]));
            errorMsg = ((string)(results[3]));
            return ((string)(results[0]));
        }
        
        public void getSystemTimeAsync(string localeID) {
            this.getSystemTimeAsync(localeID, null);
        }
        
        public void getSystemTimeAsync(string localeID, object userState) {
            if ((this.getSystemTimeOperationCompleted == null)) {
                this.getSystemTimeOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetSystemTimeOperationCompleted);
            }
            this.InvokeAsync("getSystemTime", new object[] {
                        localeID}, this.getSystemTimeOperationCompleted, userState);
        }
        
        private void OngetSystemTimeOperationCompleted(object arg) {
            if ((this.getSystemTimeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSystemTimeCompleted(this, new getSystemTimeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/chkLicenseKind", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("licenseKindFlag")]
        public string chkLicenseKind(string serialKey, string localeID, out string bootPermitFlag, out string errorID, out string errorMsg) {
            object[] results = this.Invoke("chkLicenseKind", new object[] {
                        serialKey,
                        localeID});
            bootPermitFlag = ((string)(results[1]));
            errorID = ((string)(results[2]));
            errorMsg = ((string)(results[3]));
            return ((string)(results[0]));
        }
        
        public void chkLicenseKindAsync(string serialKey, string localeID) {
            this.chkLicenseKindAsync(serialKey, localeID, null);
        }
        
        public void chkLicenseKindAsync(string serialKey, string localeID, object userState) {
            if ((this.chkLicenseKindOperationCompleted == null)) {
                this.chkLicenseKindOperationCompleted = new System.Threading.SendOrPostCallback(this.OnchkLicenseKindOperationCompleted);
            }
            this.InvokeAsync("chkLicenseKind", new object[] {
                        serialKey,
                        localeID}, this.chkLicenseKindOperationCompleted, userState);
        }
        
        private void OnchkLicenseKindOperationCompleted(object arg) {
            if ((this.chkLicenseKindCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.chkLicenseKindCompleted(this, new chkLicenseKindCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/getLicenseKind", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("licenseKindFlag")]
        public string getLicenseKind(string serialKey, string localeID, out string productCode, out string demoLimit, out string bootPermitFlag, out string errorID, out string errorMsg) {
            object[] results = this.Invoke("getLicenseKind", new object[] {
                        serialKey,
                        localeID});
            productCode = ((string)(results[1]));
            demoLimit = ((string)(results[2]));
            bootPermitFlag = ((string)(results[3]));
            errorID = ((string)(results[4]));
            errorMsg = ((string)(results[5]));
            return ((string)(results[0]));
        }
        
        public void getLicenseKindAsync(string serialKey, string localeID) {
            this.getLicenseKindAsync(serialKey, localeID, null);
        }
        
        public void getLicenseKindAsync(string serialKey, string localeID, object userState) {
            if ((this.getLicenseKindOperationCompleted == null)) {
                this.getLicenseKindOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetLicenseKindOperationCompleted);
            }
            this.InvokeAsync("getLicenseKind", new object[] {
                        serialKey,
                        localeID}, this.getLicenseKindOperationCompleted, userState);
        }
        
        private void OngetLicenseKindOperationCompleted(object arg) {
            if ((this.getLicenseKindCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getLicenseKindCompleted(this, new getLicenseKindCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/chkSerialKey", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("resultCD")]
        public string chkSerialKey(string serialKey, string localeID, out string errorID, out string errorMsg) {
            object[] results = this.Invoke("chkSerialKey", new object[] {
                        serialKey,
                        localeID});
            errorID = ((string)(results[1]));
            errorMsg = ((string)(results[2]));
            return ((string)(results[0]));
        }
        
        public void chkSerialKeyAsync(string serialKey, string localeID) {
            this.chkSerialKeyAsync(serialKey, localeID, null);
        }
        
        public void chkSerialKeyAsync(string serialKey, string localeID, object userState) {
            if ((this.chkSerialKeyOperationCompleted == null)) {
                this.chkSerialKeyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnchkSerialKeyOperationCompleted);
            }
            this.InvokeAsync("chkSerialKey", new object[] {
                        serialKey,
                        localeID}, this.chkSerialKeyOperationCompleted, userState);
        }
        
        private void OnchkSerialKeyOperationCompleted(object arg) {
            if ((this.chkSerialKeyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.chkSerialKeyCompleted(this, new chkSerialKeyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/searchUserIdFromSerial", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("userID")]
        public string searchUserIdFromSerial(string serialKey, out string errorID, out string errorMsg) {
            object[] results = this.Invoke("searchUserIdFromSerial", new object[] {
                        serialKey});
            errorID = ((string)(results[1]));
            errorMsg = ((string)(results[2]));
            return ((string)(results[0]));
        }
        
        public void searchUserIdFromSerialAsync(string serialKey) {
            this.searchUserIdFromSerialAsync(serialKey, null);
        }
        
        public void searchUserIdFromSerialAsync(string serialKey, object userState) {
            if ((this.searchUserIdFromSerialOperationCompleted == null)) {
                this.searchUserIdFromSerialOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsearchUserIdFromSerialOperationCompleted);
            }
            this.InvokeAsync("searchUserIdFromSerial", new object[] {
                        serialKey}, this.searchUserIdFromSerialOperationCompleted, userState);
        }
        
        private void OnsearchUserIdFromSerialOperationCompleted(object arg) {
            if ((this.searchUserIdFromSerialCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.searchUserIdFromSerialCompleted(this, new searchUserIdFromSerialCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/setMediaCount", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("resultCD")]
        public int setMediaCount(string serialKey, string mediaCnt, out string errorID, out string errorMsg) {
            object[] results = this.Invoke("setMediaCount", new object[] {
                        serialKey,
                        mediaCnt});
            errorID = ((string)(results[1]));
            errorMsg = ((string)(results[2]));
            return ((int)(results[0]));
        }
        
        public void setMediaCountAsync(string serialKey, string mediaCnt) {
            this.setMediaCountAsync(serialKey, mediaCnt, null);
        }
        
        public void setMediaCountAsync(string serialKey, string mediaCnt, object userState) {
            if ((this.setMediaCountOperationCompleted == null)) {
                this.setMediaCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetMediaCountOperationCompleted);
            }
            this.InvokeAsync("setMediaCount", new object[] {
                        serialKey,
                        mediaCnt}, this.setMediaCountOperationCompleted, userState);
        }
        
        private void OnsetMediaCountOperationCompleted(object arg) {
            if ((this.setMediaCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setMediaCountCompleted(this, new setMediaCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/getMediaCountAndBrokenCount", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("mediaCnt")]
        public int getMediaCountAndBrokenCount(string serialKey, out int brokenCnt, out string errorID, out string errorMsg) {
            object[] results = this.Invoke("getMediaCountAndBrokenCount", new object[] {
                        serialKey});
            brokenCnt = ((int)(results[1]));
            errorID = ((string)(results[2]));
            errorMsg = ((string)(results[3]));
            return ((int)(results[0]));
        }
        
        public void getMediaCountAndBrokenCountAsync(string serialKey) {
            this.getMediaCountAndBrokenCountAsync(serialKey, null);
        }
        
        public void getMediaCountAndBrokenCountAsync(string serialKey, object userState) {
            if ((this.getMediaCountAndBrokenCountOperationCompleted == null)) {
                this.getMediaCountAndBrokenCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetMediaCountAndBrokenCountOperationCompleted);
            }
            this.InvokeAsync("getMediaCountAndBrokenCount", new object[] {
                        serialKey}, this.getMediaCountAndBrokenCountOperationCompleted, userState);
        }
        
        private void OngetMediaCountAndBrokenCountOperationCompleted(object arg) {
            if ((this.getMediaCountAndBrokenCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getMediaCountAndBrokenCountCompleted(this, new getMediaCountAndBrokenCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/athLicense", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("cancelKey")]
        public string athLicense(string serialKey, string pcID, string localeID, out string authData, out string errorID, out string errorMsg) {
            object[] results = this.Invoke("athLicense", new object[] {
                        serialKey,
                        pcID,
                        localeID});
            authData = ((string)(results[1]));
            errorID = ((string)(results[2]));
            errorMsg = ((string)(results[3]));
            return ((string)(results[0]));
        }
        
        public void athLicenseAsync(string serialKey, string pcID, string localeID) {
            this.athLicenseAsync(serialKey, pcID, localeID, null);
        }
        
        public void athLicenseAsync(string serialKey, string pcID, string localeID, object userState) {
            if ((this.athLicenseOperationCompleted == null)) {
                this.athLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnathLicenseOperationCompleted);
            }
            this.InvokeAsync("athLicense", new object[] {
                        serialKey,
                        pcID,
                        localeID}, this.athLicenseOperationCompleted, userState);
        }
        
        private void OnathLicenseOperationCompleted(object arg) {
            if ((this.athLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.athLicenseCompleted(this, new athLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/chkCancelKey", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("authFlag")]
        public string chkCancelKey(string serialKey, string pcID, string localeID, out string errorID, out string errorMsg) {
            object[] results = this.Invoke("chkCancelKey", new object[] {
                        serialKey,
                        pcID,
                        localeID});
            errorID = ((string)(results[1]));
            errorMsg = ((string)(results[2]));
            return ((string)(results[0]));
        }
        
        public void chkCancelKeyAsync(string serialKey, string pcID, string localeID) {
            this.chkCancelKeyAsync(serialKey, pcID, localeID, null);
        }
        
        public void chkCancelKeyAsync(string serialKey, string pcID, string localeID, object userState) {
            if ((this.chkCancelKeyOperationCompleted == null)) {
                this.chkCancelKeyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnchkCancelKeyOperationCompleted);
            }
            this.InvokeAsync("chkCancelKey", new object[] {
                        serialKey,
                        pcID,
                        localeID}, this.chkCancelKeyOperationCompleted, userState);
        }
        
        private void OnchkCancelKeyOperationCompleted(object arg) {
            if ((this.chkCancelKeyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.chkCancelKeyCompleted(this, new chkCancelKeyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/creCancelKey", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("cancelKey")]
        public string creCancelKey(string pcID, string localeID, out string errorID, out string errorMsg) {
            object[] results = this.Invoke("creCancelKey", new object[] {
                        pcID,
                        localeID});
            errorID = ((string)(results[1]));
            errorMsg = ((string)(results[2]));
            return ((string)(results[0]));
        }
        
        public void creCancelKeyAsync(string pcID, string localeID) {
            this.creCancelKeyAsync(pcID, localeID, null);
        }
        
        public void creCancelKeyAsync(string pcID, string localeID, object userState) {
            if ((this.creCancelKeyOperationCompleted == null)) {
                this.creCancelKeyOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreCancelKeyOperationCompleted);
            }
            this.InvokeAsync("creCancelKey", new object[] {
                        pcID,
                        localeID}, this.creCancelKeyOperationCompleted, userState);
        }
        
        private void OncreCancelKeyOperationCompleted(object arg) {
            if ((this.creCancelKeyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.creCancelKeyCompleted(this, new creCancelKeyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/insLicenseData", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("resultCD")]
        public string insLicenseData(string serialKey, string pcID, string cancelKey, string authData, string localeID, out string errorID, out string errorMsg) {
            object[] results = this.Invoke("insLicenseData", new object[] {
                        serialKey,
                        pcID,
                        cancelKey,
                        authData,
                        localeID});
            errorID = ((string)(results[1]));
            errorMsg = ((string)(results[2]));
            return ((string)(results[0]));
        }
        
        public void insLicenseDataAsync(string serialKey, string pcID, string cancelKey, string authData, string localeID) {
            this.insLicenseDataAsync(serialKey, pcID, cancelKey, authData, localeID, null);
        }
        
        public void insLicenseDataAsync(string serialKey, string pcID, string cancelKey, string authData, string localeID, object userState) {
            if ((this.insLicenseDataOperationCompleted == null)) {
                this.insLicenseDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OninsLicenseDataOperationCompleted);
            }
            this.InvokeAsync("insLicenseData", new object[] {
                        serialKey,
                        pcID,
                        cancelKey,
                        authData,
                        localeID}, this.insLicenseDataOperationCompleted, userState);
        }
        
        private void OninsLicenseDataOperationCompleted(object arg) {
            if ((this.insLicenseDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.insLicenseDataCompleted(this, new insLicenseDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/cncLicense", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("licenseCancelFlag")]
        public string cncLicense(string serialKey, string pcID, string cancelKey, string authDate, string localeID, out string errorID, out string errorMsg) {
            object[] results = this.Invoke("cncLicense", new object[] {
                        serialKey,
                        pcID,
                        cancelKey,
                        authDate,
                        localeID});
            errorID = ((string)(results[1]));
            errorMsg = ((string)(results[2]));
            return ((string)(results[0]));
        }
        
        public void cncLicenseAsync(string serialKey, string pcID, string cancelKey, string authDate, string localeID) {
            this.cncLicenseAsync(serialKey, pcID, cancelKey, authDate, localeID, null);
        }
        
        public void cncLicenseAsync(string serialKey, string pcID, string cancelKey, string authDate, string localeID, object userState) {
            if ((this.cncLicenseOperationCompleted == null)) {
                this.cncLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OncncLicenseOperationCompleted);
            }
            this.InvokeAsync("cncLicense", new object[] {
                        serialKey,
                        pcID,
                        cancelKey,
                        authDate,
                        localeID}, this.cncLicenseOperationCompleted, userState);
        }
        
        private void OncncLicenseOperationCompleted(object arg) {
            if ((this.cncLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.cncLicenseCompleted(this, new cncLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/delLicenseData", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("resultCD")]
        public string delLicenseData(string serialKey, string pcID, string localeID, out string errorID, out string errorMsg) {
            object[] results = this.Invoke("delLicenseData", new object[] {
                        serialKey,
                        pcID,
                        localeID});
            errorID = ((string)(results[1]));
            errorMsg = ((string)(results[2]));
            return ((string)(results[0]));
        }
        
        public void delLicenseDataAsync(string serialKey, string pcID, string localeID) {
            this.delLicenseDataAsync(serialKey, pcID, localeID, null);
        }
        
        public void delLicenseDataAsync(string serialKey, string pcID, string localeID, object userState) {
            if ((this.delLicenseDataOperationCompleted == null)) {
                this.delLicenseDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OndelLicenseDataOperationCompleted);
            }
            this.InvokeAsync("delLicenseData", new object[] {
                        serialKey,
                        pcID,
                        localeID}, this.delLicenseDataOperationCompleted, userState);
        }
        
        private void OndelLicenseDataOperationCompleted(object arg) {
            if ((this.delLicenseDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.delLicenseDataCompleted(this, new delLicenseDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/delForceLicenseData", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("resultCD")]
        public string delForceLicenseData(string serialKey, string localeID, out string errorID, out string errorMsg) {
            object[] results = this.Invoke("delForceLicenseData", new object[] {
                        serialKey,
                        localeID});
            errorID = ((string)(results[1]));
            errorMsg = ((string)(results[2]));
            return ((string)(results[0]));
        }
        
        public void delForceLicenseDataAsync(string serialKey, string localeID) {
            this.delForceLicenseDataAsync(serialKey, localeID, null);
        }
        
        public void delForceLicenseDataAsync(string serialKey, string localeID, object userState) {
            if ((this.delForceLicenseDataOperationCompleted == null)) {
                this.delForceLicenseDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OndelForceLicenseDataOperationCompleted);
            }
            this.InvokeAsync("delForceLicenseData", new object[] {
                        serialKey,
                        localeID}, this.delForceLicenseDataOperationCompleted, userState);
        }
        
        private void OndelForceLicenseDataOperationCompleted(object arg) {
            if ((this.delForceLicenseDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.delForceLicenseDataCompleted(this, new delForceLicenseDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/athAgencyLicense", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("cancelKeyData")]
        public string athAgencyLicense(string licenseFile, string localeID, out string errorID, out string errorMsg) {
            object[] results = this.Invoke("athAgencyLicense", new object[] {
                        licenseFile,
                        localeID});
            errorID = ((string)(results[1]));
            errorMsg = ((string)(results[2]));
            return ((string)(results[0]));
        }
        
        public void athAgencyLicenseAsync(string licenseFile, string localeID) {
            this.athAgencyLicenseAsync(licenseFile, localeID, null);
        }
        
        public void athAgencyLicenseAsync(string licenseFile, string localeID, object userState) {
            if ((this.athAgencyLicenseOperationCompleted == null)) {
                this.athAgencyLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnathAgencyLicenseOperationCompleted);
            }
            this.InvokeAsync("athAgencyLicense", new object[] {
                        licenseFile,
                        localeID}, this.athAgencyLicenseOperationCompleted, userState);
        }
        
        private void OnathAgencyLicenseOperationCompleted(object arg) {
            if ((this.athAgencyLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.athAgencyLicenseCompleted(this, new athAgencyLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/cncAgencyLicense", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("resultCD")]
        public string cncAgencyLicense(string licenseCancelFile, string localeID, out string errorID, out string errorMsg) {
            object[] results = this.Invoke("cncAgencyLicense", new object[] {
                        licenseCancelFile,
                        localeID});
            errorID = ((string)(results[1]));
            errorMsg = ((string)(results[2]));
            return ((string)(results[0]));
        }
        
        public void cncAgencyLicenseAsync(string licenseCancelFile, string localeID) {
            this.cncAgencyLicenseAsync(licenseCancelFile, localeID, null);
        }
        
        public void cncAgencyLicenseAsync(string licenseCancelFile, string localeID, object userState) {
            if ((this.cncAgencyLicenseOperationCompleted == null)) {
                this.cncAgencyLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OncncAgencyLicenseOperationCompleted);
            }
            this.InvokeAsync("cncAgencyLicense", new object[] {
                        licenseCancelFile,
                        localeID}, this.cncAgencyLicenseOperationCompleted, userState);
        }
        
        private void OncncAgencyLicenseOperationCompleted(object arg) {
            if ((this.cncAgencyLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.cncAgencyLicenseCompleted(this, new cncAgencyLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/getDeviceProfile", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("machineCD")]
        public string[] getDeviceProfile(string inMachineCD, string inMachineSubCD, string inMachineInnerCD, string inInkVariationCD, string inProductCD, string inVersionFarm, string inVersionRL, string localeID, string inAreaCD, string inSearchDate, out string[] machineSubCD, out string[] machineInnerCD, out string[] inkVariationCD, out string[] colorSetCD, out string[] outputSettingCD, out string[] fileSize, out string[] infoUrl, out string[] openDate, out string[] profileVersion, out string[] mediaCD, out string[] reqVersionFarm, out string[] maxVeresionFarm, out string[] reqVersionRL, out string[] maxVersionRL, out string[] mediaName, out string[] mediaMaterialName, out string[] mediaMakerName, out string[] maps4Label, out string errorID, out string errorMsg) {
            object[] results = this.Invoke("getDeviceProfile", new object[] {
                        inMachineCD,
                        inMachineSubCD,
                        inMachineInnerCD,
                        inInkVariationCD,
                        inProductCD,
                        inVersionFarm,
                        inVersionRL,
                        localeID,
                        inAreaCD,
                        inSearchDate});
            machineSubCD = ((string[])(results[1]));
            machineInnerCD = ((string[])(results[2]));
            inkVariationCD = ((string[])(results[3]));
            colorSetCD = ((string[])(results[4]));
            outputSettingCD = ((string[])(results[5]));
            fileSize = ((string[])(results[6]));
            infoUrl = ((string[])(results[7]));
            openDate = ((string[])(results[8]));
            profileVersion = ((string[])(results[9]));
            mediaCD = ((string[])(results[10]));
            reqVersionFarm = ((string[])(results[11]));
            maxVeresionFarm = ((string[])(results[12]));
            reqVersionRL = ((string[])(results[13]));
            maxVersionRL = ((string[])(results[14]));
            mediaName = ((string[])(results[15]));
            mediaMaterialName = ((string[])(results[16]));
            mediaMakerName = ((string[])(results[17]));
            maps4Label = ((string[])(results[18]));
            errorID = ((string)(results[19]));
            errorMsg = ((string)(results[20]));
            return ((string[])(results[0]));
        }
        
        public void getDeviceProfileAsync(string inMachineCD, string inMachineSubCD, string inMachineInnerCD, string inInkVariationCD, string inProductCD, string inVersionFarm, string inVersionRL, string localeID, string inAreaCD, string inSearchDate) {
            this.getDeviceProfileAsync(inMachineCD, inMachineSubCD, inMachineInnerCD, inInkVariationCD, inProductCD, inVersionFarm, inVersionRL, localeID, inAreaCD, inSearchDate, null);
        }
        
        public void getDeviceProfileAsync(string inMachineCD, string inMachineSubCD, string inMachineInnerCD, string inInkVariationCD, string inProductCD, string inVersionFarm, string inVersionRL, string localeID, string inAreaCD, string inSearchDate, object userState) {
            if ((this.getDeviceProfileOperationCompleted == null)) {
                this.getDeviceProfileOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDeviceProfileOperationCompleted);
            }
            this.InvokeAsync("getDeviceProfile", new object[] {
                        inMachineCD,
                        inMachineSubCD,
                        inMachineInnerCD,
                        inInkVariationCD,
                        inProductCD,
                        inVersionFarm,
                        inVersionRL,
                        localeID,
                        inAreaCD,
                        inSearchDate}, this.getDeviceProfileOperationCompleted, userState);
        }
        
        private void OngetDeviceProfileOperationCompleted(object arg) {
            if ((this.getDeviceProfileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getDeviceProfileCompleted(this, new getDeviceProfileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/getSoftware", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("softwareVersion")]
        public string[] getSoftware(string productNo, string productVer, string localeID, out string[] requireVersion, out string[] updataUrl, out string[] versionTitle, out string[] infoUrl, out string[] updataSize, out string errorID, out string errorMsg) {
            object[] results = this.Invoke("getSoftware", new object[] {
                        productNo,
                        productVer,
                        localeID});
            requireVersion = ((string[])(results[1]));
            updataUrl = ((string[])(results[2]));
            versionTitle = ((string[])(results[3]));
            infoUrl = ((string[])(results[4]));
            updataSize = ((string[])(results[5]));
            errorID = ((string)(results[6]));
            errorMsg = ((string)(results[7]));
            return ((string[])(results[0]));
        }
        
        public void getSoftwareAsync(string productNo, string productVer, string localeID) {
            this.getSoftwareAsync(productNo, productVer, localeID, null);
        }
        
        public void getSoftwareAsync(string productNo, string productVer, string localeID, object userState) {
            if ((this.getSoftwareOperationCompleted == null)) {
                this.getSoftwareOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetSoftwareOperationCompleted);
            }
            this.InvokeAsync("getSoftware", new object[] {
                        productNo,
                        productVer,
                        localeID}, this.getSoftwareOperationCompleted, userState);
        }
        
        private void OngetSoftwareOperationCompleted(object arg) {
            if ((this.getSoftwareCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSoftwareCompleted(this, new getSoftwareCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/getFirmware", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("NewFirmwareVersion")]
        public string getFirmware(string modelName, string firmwareKind, string firmwareIndex, string firmwareVersion, string localeID, string SerialNumber, out string GetModelName, out string versionTitle, out string romUrl, out string romSize, out string prmUrl, out string prmSize, out string converterUrl, out string converterSize, out string converterReqMaxVersion, out string paramBackupTime, out string paramTransmitTime, out string firmwareTransmitTime, out string firmwareUpdateTime, out string DownReqVersion, out string infoUrl, out string latestVersion, out string errorID, out string errorMsg) {
            object[] results = this.Invoke("getFirmware", new object[] {
                        modelName,
                        firmwareKind,
                        firmwareIndex,
                        firmwareVersion,
                        localeID,
                        SerialNumber});
            GetModelName = ((string)(results[1]));
            versionTitle = ((string)(results[2]));
            romUrl = ((string)(results[3]));
            romSize = ((string)(results[4]));
            prmUrl = ((string)(results[5]));
            prmSize = ((string)(results[6]));
            converterUrl = ((string)(results[7]));
            converterSize = ((string)(results[8]));
            converterReqMaxVersion = ((string)(results[9]));
            paramBackupTime = ((string)(results[10]));
            paramTransmitTime = ((string)(results[11]));
            firmwareTransmitTime = ((string)(results[12]));
            firmwareUpdateTime = ((string)(results[13]));
            DownReqVersion = ((string)(results[14]));
            infoUrl = ((string)(results[15]));
            latestVersion = ((string)(results[16]));
            errorID = ((string)(results[17]));
            errorMsg = ((string)(results[18]));
            return ((string)(results[0]));
        }
        
        public void getFirmwareAsync(string modelName, string firmwareKind, string firmwareIndex, string firmwareVersion, string localeID, string SerialNumber) {
            this.getFirmwareAsync(modelName, firmwareKind, firmwareIndex, firmwareVersion, localeID, SerialNumber, null);
        }
        
        public void getFirmwareAsync(string modelName, string firmwareKind, string firmwareIndex, string firmwareVersion, string localeID, string SerialNumber, object userState) {
            if ((this.getFirmwareOperationCompleted == null)) {
                this.getFirmwareOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetFirmwareOperationCompleted);
            }
            this.InvokeAsync("getFirmware", new object[] {
                        modelName,
                        firmwareKind,
                        firmwareIndex,
                        firmwareVersion,
                        localeID,
                        SerialNumber}, this.getFirmwareOperationCompleted, userState);
        }
        
        private void OngetFirmwareOperationCompleted(object arg) {
            if ((this.getFirmwareCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getFirmwareCompleted(this, new getFirmwareCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/getFirmwareVerInfo", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("NewFirmwareVersion")]
        public string getFirmwareVerInfo(string modelName, string firmwareKind, string firmwareIndex, string firmwareVersion, string localeID, string SerialNumber, out string romUrl, out string romSize, out string prmUrl, out string prmSize, out string prmBuckuptime, out string paramTransmitTime, out string firmwareTransmitTime, out string firmwareUpdateTime, out string CorreStep, out string errorID, out string errorMsg) {
            object[] results = this.Invoke("getFirmwareVerInfo", new object[] {
                        modelName,
                        firmwareKind,
                        firmwareIndex,
                        firmwareVersion,
                        localeID,
                        SerialNumber});
            romUrl = ((string)(results[1]));
            romSize = ((string)(results[2]));
            prmUrl = ((string)(results[3]));
            prmSize = ((string)(results[4]));
            prmBuckuptime = ((string)(results[5]));
            paramTransmitTime = ((string)(results[6]));
            firmwareTransmitTime = ((string)(results[7]));
            firmwareUpdateTime = ((string)(results[8]));
            CorreStep = ((string)(results[9]));
            errorID = ((string)(results[10]));
            errorMsg = ((string)(results[11]));
            return ((string)(results[0]));
        }
        
        public void getFirmwareVerInfoAsync(string modelName, string firmwareKind, string firmwareIndex, string firmwareVersion, string localeID, string SerialNumber) {
            this.getFirmwareVerInfoAsync(modelName, firmwareKind, firmwareIndex, firmwareVersion, localeID, SerialNumber, null);
        }
        
        public void getFirmwareVerInfoAsync(string modelName, string firmwareKind, string firmwareIndex, string firmwareVersion, string localeID, string SerialNumber, object userState) {
            if ((this.getFirmwareVerInfoOperationCompleted == null)) {
                this.getFirmwareVerInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetFirmwareVerInfoOperationCompleted);
            }
            this.InvokeAsync("getFirmwareVerInfo", new object[] {
                        modelName,
                        firmwareKind,
                        firmwareIndex,
                        firmwareVersion,
                        localeID,
                        SerialNumber}, this.getFirmwareVerInfoOperationCompleted, userState);
        }
        
        private void OngetFirmwareVerInfoOperationCompleted(object arg) {
            if ((this.getFirmwareVerInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getFirmwareVerInfoCompleted(this, new getFirmwareVerInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/setFirmwareLog", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("errorID")]
        public string setFirmwareLog(string savePlace, string logString, string localeID, out string errorMsg) {
            object[] results = this.Invoke("setFirmwareLog", new object[] {
                        savePlace,
                        logString,
                        localeID});
            errorMsg = ((string)(results[1]));
            return ((string)(results[0]));
        }
        
        public void setFirmwareLogAsync(string savePlace, string logString, string localeID) {
            this.setFirmwareLogAsync(savePlace, logString, localeID, null);
        }
        
        public void setFirmwareLogAsync(string savePlace, string logString, string localeID, object userState) {
            if ((this.setFirmwareLogOperationCompleted == null)) {
                this.setFirmwareLogOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetFirmwareLogOperationCompleted);
            }
            this.InvokeAsync("setFirmwareLog", new object[] {
                        savePlace,
                        logString,
                        localeID}, this.setFirmwareLogOperationCompleted, userState);
        }
        
        private void OnsetFirmwareLogOperationCompleted(object arg) {
            if ((this.setFirmwareLogCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setFirmwareLogCompleted(this, new setFirmwareLogCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/createUserFileByXML", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("errorID")]
        public string createUserFileByXML(string xml, string localeID, out string errorMsg) {
            object[] results = this.Invoke("createUserFileByXML", new object[] {
                        xml,
                        localeID});
            errorMsg = ((string)(results[1]));
            return ((string)(results[0]));
        }
        
        public void createUserFileByXMLAsync(string xml, string localeID) {
            this.createUserFileByXMLAsync(xml, localeID, null);
        }
        
        public void createUserFileByXMLAsync(string xml, string localeID, object userState) {
            if ((this.createUserFileByXMLOperationCompleted == null)) {
                this.createUserFileByXMLOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateUserFileByXMLOperationCompleted);
            }
            this.InvokeAsync("createUserFileByXML", new object[] {
                        xml,
                        localeID}, this.createUserFileByXMLOperationCompleted, userState);
        }
        
        private void OncreateUserFileByXMLOperationCompleted(object arg) {
            if ((this.createUserFileByXMLCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createUserFileByXMLCompleted(this, new createUserFileByXMLCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/athUserInfo", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("errorID")]
        public string athUserInfo(string localeID, string serialkey, string userid, string mailaddress, string companyname, string divisionname, string address, string prnplotter, string accountflag, out string errorMsg) {
            object[] results = this.Invoke("athUserInfo", new object[] {
                        localeID,
                        serialkey,
                        userid,
                        mailaddress,
                        companyname,
                        divisionname,
                        address,
                        prnplotter,
                        accountflag});
            errorMsg = ((string)(results[1]));
            return ((string)(results[0]));
        }
        
        public void athUserInfoAsync(string localeID, string serialkey, string userid, string mailaddress, string companyname, string divisionname, string address, string prnplotter, string accountflag) {
            this.athUserInfoAsync(localeID, serialkey, userid, mailaddress, companyname, divisionname, address, prnplotter, accountflag, null);
        }
        
        public void athUserInfoAsync(string localeID, string serialkey, string userid, string mailaddress, string companyname, string divisionname, string address, string prnplotter, string accountflag, object userState) {
            if ((this.athUserInfoOperationCompleted == null)) {
                this.athUserInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnathUserInfoOperationCompleted);
            }
            this.InvokeAsync("athUserInfo", new object[] {
                        localeID,
                        serialkey,
                        userid,
                        mailaddress,
                        companyname,
                        divisionname,
                        address,
                        prnplotter,
                        accountflag}, this.athUserInfoOperationCompleted, userState);
        }
        
        private void OnathUserInfoOperationCompleted(object arg) {
            if ((this.athUserInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.athUserInfoCompleted(this, new athUserInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/athAgencyUserInfo", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("errorID")]
        public string athAgencyUserInfo(string licenseFile, string localeID, out string errorMsg) {
            object[] results = this.Invoke("athAgencyUserInfo", new object[] {
                        licenseFile,
                        localeID});
            errorMsg = ((string)(results[1]));
            return ((string)(results[0]));
        }
        
        public void athAgencyUserInfoAsync(string licenseFile, string localeID) {
            this.athAgencyUserInfoAsync(licenseFile, localeID, null);
        }
        
        public void athAgencyUserInfoAsync(string licenseFile, string localeID, object userState) {
            if ((this.athAgencyUserInfoOperationCompleted == null)) {
                this.athAgencyUserInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnathAgencyUserInfoOperationCompleted);
            }
            this.InvokeAsync("athAgencyUserInfo", new object[] {
                        licenseFile,
                        localeID}, this.athAgencyUserInfoOperationCompleted, userState);
        }
        
        private void OnathAgencyUserInfoOperationCompleted(object arg) {
            if ((this.athAgencyUserInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.athAgencyUserInfoCompleted(this, new athAgencyUserInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/searchSoftware", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string searchSoftware(string inputmessage) {
            object[] results = this.Invoke("searchSoftware", new object[] {
                        inputmessage});
            return ((string)(results[0]));
        }
        
        public void searchSoftwareAsync(string inputmessage) {
            this.searchSoftwareAsync(inputmessage, null);
        }
        
        public void searchSoftwareAsync(string inputmessage, object userState) {
            if ((this.searchSoftwareOperationCompleted == null)) {
                this.searchSoftwareOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsearchSoftwareOperationCompleted);
            }
            this.InvokeAsync("searchSoftware", new object[] {
                        inputmessage}, this.searchSoftwareOperationCompleted, userState);
        }
        
        private void OnsearchSoftwareOperationCompleted(object arg) {
            if ((this.searchSoftwareCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.searchSoftwareCompleted(this, new searchSoftwareCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/searchProduct", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string searchProduct(string inputmessage) {
            object[] results = this.Invoke("searchProduct", new object[] {
                        inputmessage});
            return ((string)(results[0]));
        }
        
        public void searchProductAsync(string inputmessage) {
            this.searchProductAsync(inputmessage, null);
        }
        
        public void searchProductAsync(string inputmessage, object userState) {
            if ((this.searchProductOperationCompleted == null)) {
                this.searchProductOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsearchProductOperationCompleted);
            }
            this.InvokeAsync("searchProduct", new object[] {
                        inputmessage}, this.searchProductOperationCompleted, userState);
        }
        
        private void OnsearchProductOperationCompleted(object arg) {
            if ((this.searchProductCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.searchProductCompleted(this, new searchProductCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/searchDeviceProfile", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string searchDeviceProfile(string inputmessage) {
            object[] results = this.Invoke("searchDeviceProfile", new object[] {
                        inputmessage});
            return ((string)(results[0]));
        }
        
        public void searchDeviceProfileAsync(string inputmessage) {
            this.searchDeviceProfileAsync(inputmessage, null);
        }
        
        public void searchDeviceProfileAsync(string inputmessage, object userState) {
            if ((this.searchDeviceProfileOperationCompleted == null)) {
                this.searchDeviceProfileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsearchDeviceProfileOperationCompleted);
            }
            this.InvokeAsync("searchDeviceProfile", new object[] {
                        inputmessage}, this.searchDeviceProfileOperationCompleted, userState);
        }
        
        private void OnsearchDeviceProfileOperationCompleted(object arg) {
            if ((this.searchDeviceProfileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.searchDeviceProfileCompleted(this, new searchDeviceProfileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://service.example/miws/searchDeviceProfileKey", RequestNamespace="http://service.example/miws/", ResponseNamespace="http://service.example/miws/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string searchDeviceProfileKey(string inputmessage) {
            object[] results = this.Invoke("searchDeviceProfileKey", new object[] {
                        inputmessage});
            return ((string)(results[0]));
        }
        
        public void searchDeviceProfileKeyAsync(string inputmessage) {
            this.searchDeviceProfileKeyAsync(inputmessage, null);
        }
        
        public void searchDeviceProfileKeyAsync(string inputmessage, object userState) {
            if ((this.searchDeviceProfileKeyOperationCompleted == null)) {
                this.searchDeviceProfileKeyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsearchDeviceProfileKeyOperationCompleted);
            }
            this.InvokeAsync("searchDeviceProfileKey", new object[] {
                        inputmessage}, this.searchDeviceProfileKeyOperationCompleted, userState);
        }
        
        private void OnsearchDeviceProfileKeyOperationCompleted(object arg) {
            if ((this.searchDeviceProfileKeyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.searchDeviceProfileKeyCompleted(this, new searchDeviceProfileKeyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}

#pragma warning restore 1591
