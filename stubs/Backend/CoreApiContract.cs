// Stand-in for the Core (automation) server's service contract: the synchronous operations of the
// client contract CoreAPI.ICoreApi, under the same contract name and namespace, so the client's
// Begin/End pairs reach the same operations.
namespace Backend
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;

    using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;

    [ServiceContract(Name = "ICoreApi", Namespace = "urn:selmevik:core-api")]
    public interface ICoreApiContract
    {
        [OperationContract]
        ProvisioningService AddService(ProvisioningService service, ProvisioningService parentService, string accountId, ResourceRequestDescription[] resourceRequests);

        [OperationContract]
        ProvisioningService BindServiceToAccountToSpecificPackage(ProvisioningService service, ProvisioningService parentService, string accountId, string packageId);

        [OperationContract]
        ProvisioningService CreateService(string serviceName, ProvisioningService parentService, string accountId);

        [OperationContract]
        void DeleteService(ProvisioningService service, string accountId);

        [OperationContract]
        ProvisioningService[] FindServicesByNamesForAccount(string accountId, string[] serviceNames, ref PagingInfo pagingInfo);

        [OperationContract]
        ProvisioningService[] FindServicesByNamesForAccountWithDepth(string accountId, string[] serviceNames, ref PagingInfo pagingInfo, int depth);

        [OperationContract]
        ProvisioningService[] FindServicesByPath(ServiceSearchCriteria[] criteria, Dictionary<string, string> properties, string accountId, string sortByPropertyName, bool sortAscending);

        [OperationContract]
        ProvisioningService[] FindServicesByPathWithPaging(ref long totalCount, ServiceSearchCriteria[] criteria, Dictionary<string, string> properties, string accountId, string sortByPropertyName, bool sortAscending, int pageNumber, int pageSize);

        [OperationContract]
        ProvisioningService[] FindServicesByPathWithPagingAndDepth(ref long totalCount, ServiceSearchCriteria[] criteria, Dictionary<string, string> properties, string accountId, string sortByPropertyName, bool sortAscending, int pageNumber, int pageSize, int depth);

        [OperationContract]
        ProvisioningAccount GetAccount(string accountId);

        [OperationContract]
        LimitationByService[] GetChildServiceLimitCount(ProvisioningService parentService, string accountId, string serviceName);

        [OperationContract]
        ProvisioningService GetDirectProvisioningServiceById(string id, string serviceName, string accountId, ProvisioningService lastNonDirectService);

        [OperationContract]
        LimitationByService[] GetGlobalAddingPossibilities(string accountId, string[] serviceNames);

        [OperationContract]
        Dictionary<string, int> GetNumberOfServicesForAccount(ServiceSearchCriteria[] criteria, string accountId);

        [OperationContract]
        LimitationByService[] GetPackageAddingPossibilities(string accountId, string packageId, string[] serviceNames);

        [OperationContract]
        ProvisioningRequest[] GetProvisioningRequestsByStatusAndTime(string accountId, string[] statuses, DateTime fromTime, DateTime toTime, ref PagingInfo pagingInfo);

        [OperationContract]
        ProvisioningService GetServiceById(string logicalId, string accountId);

        [OperationContract]
        ProvisioningService[] ListExistingDirectProvisioningServices(out int totalCount, ProvisioningService parentService, string accountId, int pageNumber, int pageSize, string sortByPropertyName, bool sortAscending);

        [OperationContract]
        ProvisioningService[] ListExistingServices(out int totalCount, ProvisioningService parentService, bool withProperties, string accountId, bool recursive, int startIndex, int count);

        [OperationContract]
        ProvisioningPackage[] ListPackagesForAccount(string accountId);

        [OperationContract]
        ProvisioningService ModifyService(ProvisioningService service, string accountId);
    }
}
