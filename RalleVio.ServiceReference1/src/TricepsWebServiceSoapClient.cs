using System;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace RalleVio.ServiceReference1 {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class TricepsWebServiceSoapClient : System.ServiceModel.ClientBase<RalleVio.ServiceReference1.TricepsWebServiceSoap>, RalleVio.ServiceReference1.TricepsWebServiceSoap {
        
        public TricepsWebServiceSoapClient() {
        }
        
        public TricepsWebServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public TricepsWebServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TricepsWebServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TricepsWebServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public RalleVio.ServiceReference1.WebMethodResult SendSms(string userName, string userPass, string officeUuid, RalleVio.ServiceReference1.Sms[] smses) {
            return base.Channel.SendSms(userName, userPass, officeUuid, smses);
        }
        
        public RalleVio.ServiceReference1.WebMethodResult SendSmsPinCode(string userName, string userPass, string officeUuid, string phone) {
            return base.Channel.SendSmsPinCode(userName, userPass, officeUuid, phone);
        }
        
        public RalleVio.ServiceReference1.WebMethodResult CheckPinCode(string userName, string userPass, string officeUuid, string phone, string pinCode) {
            return base.Channel.CheckPinCode(userName, userPass, officeUuid, phone, pinCode);
        }
        
        public RalleVio.ServiceReference1.WebMethodResult CheckPinCodeRegistration(string phone, string pinCode) {
            return base.Channel.CheckPinCodeRegistration(phone, pinCode);
        }
        
        public RalleVio.ServiceReference1.WebMethodResult CheckBalance(string userName, string userPass, string officeUuid) {
            return base.Channel.CheckBalance(userName, userPass, officeUuid);
        }
        
        public int SendReport(string project, string version, System.DateTime dateTime, string errorText, string info, string pCname, string accountName) {
            return base.Channel.SendReport(project, version, dateTime, errorText, info, pCname, accountName);
        }
        
        public RalleVio.ServiceReference1.WebMethodResult SendSmsPinCodeRegistration(string phone) {
            return base.Channel.SendSmsPinCodeRegistration(phone);
        }
        
        public RalleVio.ServiceReference1.WebMethodResult RegisterDemoVersion(string phone, string pinCode, string dbKey, string promoCode) {
            return base.Channel.RegisterDemoVersion(phone, pinCode, dbKey, promoCode);
        }
        
        public RalleVio.ServiceReference1.WebMethodResult UseRalnevioTricepsDemoServer(string phone, string pinCode, string promoCode) {
            return base.Channel.UseRalnevioTricepsDemoServer(phone, pinCode, promoCode);
        }
        
        public RalleVio.ServiceReference1.WebMethodGetAddonListResult GetAddonList(string userName, string userPass, string officeUuid) {
            return base.Channel.GetAddonList(userName, userPass, officeUuid);
        }
        
        public RalleVio.ServiceReference1.WebMethodGetAddonFullResult GetAddonFull(string userName, string userPass, string officeUuid, System.Guid productGuid) {
            return base.Channel.GetAddonFull(userName, userPass, officeUuid, productGuid);
        }
        
        public RalleVio.ServiceReference1.WebMethodResult CreateDbInRalnevioTricepsDemoServer(string promoCode) {
            return base.Channel.CreateDbInRalnevioTricepsDemoServer(promoCode);
        }
        
        public RalleVio.ServiceReference1.WebMethodResult GetDownloadDemoLinkByPinCode(string phone, string pinCode) {
            return base.Channel.GetDownloadDemoLinkByPinCode(phone, pinCode);
        }
        
        public RalleVio.ServiceReference1.WebMethodResult SendEmailDownloadDemoLink(string email) {
            return base.Channel.SendEmailDownloadDemoLink(email);
        }
        
        public void CallMeRequest(string project, string version, System.DateTime dateTime, string url, string phone, string name) {
            base.Channel.CallMeRequest(project, version, dateTime, url, phone, name);
        }
        
        public RalleVio.ServiceReference1.WebMethodResult SendLaximoOemRequest(string userName, string userPass, string officeUuid, string request) {
            return base.Channel.SendLaximoOemRequest(userName, userPass, officeUuid, request);
        }
        
        public RalleVio.ServiceReference1.WebMethodResult SendLaximoAftermarketRequest(string userName, string userPass, string officeUuid, string request) {
            return base.Channel.SendLaximoAftermarketRequest(userName, userPass, officeUuid, request);
        }
        
        public RalleVio.ServiceReference1.WebMethodResult SendLaximoRequest(string userName, string userPass, string officeUuid, string webService, string request, string pcName, string clientVersion, string clientUserName) {
            return base.Channel.SendLaximoRequest(userName, userPass, officeUuid, webService, request, pcName, clientVersion, clientUserName);
        }
        
        public RalleVio.ServiceReference1.WebMethodResult IvanMagicMethod(string userName, string userPass, string officeUuid, double p1, double p2, double p3, double p4) {
            return base.Channel.IvanMagicMethod(userName, userPass, officeUuid, p1, p2, p3, p4);
        }
        
        public string GetTricepsClentVersion() {
            return base.Channel.GetTricepsClentVersion();
        }
        
        public void ReplicationStoreCompanyInfo() {
            base.Channel.ReplicationStoreCompanyInfo();
        }
    }
}
