namespace SyneTo.MobileWebResource {
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(Namespace="http://mobile.ralnevio.example/WebService", ConfigurationName="MobileWebResource.MobileWebResourceSoap")]
    public interface MobileWebResourceSoap {
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/GenerateQr", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        string GenerateQr(string siteId, string entityType, string entityUuid);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/GenerateQr", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GenerateQrAsync(string siteId, string entityType, string entityUuid);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/Auth", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        string Auth(string qrGuid, string deviceId, string deviceName);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/Auth", ReplyAction="*")]
        System.Threading.Tasks.Task<string> AuthAsync(string qrGuid, string deviceId, string deviceName);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/GetDeviceId", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetDeviceId(string siteId, string qrGuid);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/GetDeviceId", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetDeviceIdAsync(string siteId, string qrGuid);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/GetExSysCommand", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetExSysCommand(string siteId, string appVersion, string computerName, string processorID);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/GetExSysCommand", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetExSysCommandAsync(string siteId, string appVersion, string computerName, string processorID);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/ReportExSysResult", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        string ReportExSysResult(string actionGuid, string jsonResult);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/ReportExSysResult", ReplyAction="*")]
        System.Threading.Tasks.Task<string> ReportExSysResultAsync(string actionGuid, string jsonResult);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/GetSql", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetSql(string siteId, string appVersion, string computerName, string processorID);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/GetSql", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetSqlAsync(string siteId, string appVersion, string computerName, string processorID);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/ActiveNdbtwsList", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        ActiveNdbtwsListResponse ActiveNdbtwsList(ActiveNdbtwsListRequest request);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/ActiveNdbtwsList", ReplyAction="*")]
        System.Threading.Tasks.Task<ActiveNdbtwsListResponse> ActiveNdbtwsListAsync(ActiveNdbtwsListRequest request);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/RegisterTricepsUserAsDevice", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        void RegisterTricepsUserAsDevice(string userID, string userName, string siteID);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/RegisterTricepsUserAsDevice", ReplyAction="*")]
        System.Threading.Tasks.Task RegisterTricepsUserAsDeviceAsync(string userID, string userName, string siteID);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/CreateMessage", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        void CreateMessage(string deviceId, string messageText, string recipientType, string recipientId, string appName);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/CreateMessage", ReplyAction="*")]
        System.Threading.Tasks.Task CreateMessageAsync(string deviceId, string messageText, string recipientType, string recipientId, string appName);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/GetMessageListByDevice", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        void GetMessageListByDevice(string deviceID, int offset, int fetch, string recipientID, string appName);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/GetMessageListByDevice", ReplyAction="*")]
        System.Threading.Tasks.Task GetMessageListByDeviceAsync(string deviceID, int offset, int fetch, string recipientID, string appName);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/GetMessageListByUserID", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        void GetMessageListByUserID(string userID, int offset, int fetch, string ownerID, string appName);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/GetMessageListByUserID", ReplyAction="*")]
        System.Threading.Tasks.Task GetMessageListByUserIDAsync(string userID, int offset, int fetch, string ownerID, string appName);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/GetMessageListByUserIdFromRequester", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        void GetMessageListByUserIdFromRequester(string userID, int offset, int fetch, string ownerID, string appName, string requesterID);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/GetMessageListByUserIdFromRequester", ReplyAction="*")]
        System.Threading.Tasks.Task GetMessageListByUserIdFromRequesterAsync(string userID, int offset, int fetch, string ownerID, string appName, string requesterID);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/GetDialogListByOwnerID", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        void GetDialogListByOwnerID(string ownerID, string requesterID);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/GetDialogListByOwnerID", ReplyAction="*")]
        System.Threading.Tasks.Task GetDialogListByOwnerIDAsync(string ownerID, string requesterID);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/GetDialogListByDeviceID", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        void GetDialogListByDeviceID(string requesterDeviceId);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/GetDialogListByDeviceID", ReplyAction="*")]
        System.Threading.Tasks.Task GetDialogListByDeviceIDAsync(string requesterDeviceId);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/SetLastReadMessage", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        void SetLastReadMessage(string userID, string interlocutorID, string messageID);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/SetLastReadMessage", ReplyAction="*")]
        System.Threading.Tasks.Task SetLastReadMessageAsync(string userID, string interlocutorID, string messageID);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/SetLastReadMessageByDeviceId", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        void SetLastReadMessageByDeviceId(string deviceId, string interlocutorID, string messageID);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/SetLastReadMessageByDeviceId", ReplyAction="*")]
        System.Threading.Tasks.Task SetLastReadMessageByDeviceIdAsync(string deviceId, string interlocutorID, string messageID);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/EnqueueMobileRequest", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        string EnqueueMobileRequest(string deviceId, string actionType, string parameter);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/EnqueueMobileRequest", ReplyAction="*")]
        System.Threading.Tasks.Task<string> EnqueueMobileRequestAsync(string deviceId, string actionType, string parameter);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/GetActionResponseToMobile", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetActionResponseToMobile(string deviceId, string actionGuid);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/GetActionResponseToMobile", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetActionResponseToMobileAsync(string deviceId, string actionGuid);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/ReportSqlResult", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        string ReportSqlResult(string siteId, string jsonMobileActionInfo);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/ReportSqlResult", ReplyAction="*")]
        System.Threading.Tasks.Task<string> ReportSqlResultAsync(string siteId, string jsonMobileActionInfo);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/ListLinkedToSiteDevicesAddresses", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        string ListLinkedToSiteDevicesAddresses(string siteId);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/ListLinkedToSiteDevicesAddresses", ReplyAction="*")]
        System.Threading.Tasks.Task<string> ListLinkedToSiteDevicesAddressesAsync(string siteId);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/UpdateEntity", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        bool UpdateEntity(string siteId, string entityUuid, string updateType, int pastDays, int futureDays);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/UpdateEntity", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> UpdateEntityAsync(string siteId, string entityUuid, string updateType, int pastDays, int futureDays);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/VinDecode", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        string VinDecode(string siteId, string VIN);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/VinDecode", ReplyAction="*")]
        System.Threading.Tasks.Task<string> VinDecodeAsync(string siteId, string VIN);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/CreateRdp", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        string CreateRdp(string prefix);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/CreateRdp", ReplyAction="*")]
        System.Threading.Tasks.Task<string> CreateRdpAsync(string prefix);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/RegisterReplicationEntry", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        void RegisterReplicationEntry(string ProcessorID, string CompanyName, string CompanyXmlNodeName, string SlaveName, string SlaveXmlNodeName, string ConnectionName, string ConnectionXmlNodeName);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/RegisterReplicationEntry", ReplyAction="*")]
        System.Threading.Tasks.Task RegisterReplicationEntryAsync(string ProcessorID, string CompanyName, string CompanyXmlNodeName, string SlaveName, string SlaveXmlNodeName, string ConnectionName, string ConnectionXmlNodeName);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/ReplicatorMessage", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        void ReplicatorMessage(string ProcessorID, string CompanyXML, string SlaveXML, string ConnectionXML, bool IsActive, bool IsSuccessfull, int PackageSize, string ErrorText);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/ReplicatorMessage", ReplyAction="*")]
        System.Threading.Tasks.Task ReplicatorMessageAsync(string ProcessorID, string CompanyXML, string SlaveXML, string ConnectionXML, bool IsActive, bool IsSuccessfull, int PackageSize, string ErrorText);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/SearchProductCommand", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        void SearchProductCommand(string userUuid, string siteUuid, string ownerID, string search, string appName, int found);
        
        [OperationContractAttribute(Action="http://mobile.ralnevio.example/WebService/SearchProductCommand", ReplyAction="*")]
        System.Threading.Tasks.Task SearchProductCommandAsync(string userUuid, string siteUuid, string ownerID, string search, string appName, int found);
    }
}
