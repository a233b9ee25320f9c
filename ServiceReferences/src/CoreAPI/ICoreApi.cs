namespace Selmevik.Web.Plugin.ServiceReferences.CoreAPI
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;

    /// <summary>
    /// The Core (automation) API: the hosting services of an account, their packages, limits and
    /// provisioning requests. Account ids are account names (numbers). A Begin/End pair is the
    /// client-side asynchronous form of the operation of the same name (same action), so a service
    /// needs to implement only the synchronous operations.
    /// </summary>
    [ServiceContract(Namespace = "urn:selmevik:core-api")]
    public interface ICoreApi
    {
        [OperationContract]
        ProvisioningService AddService(ProvisioningService service, ProvisioningService parentService, string accountId, ResourceRequestDescription[] resourceRequests);

        [OperationContract]
        ProvisioningService BindServiceToAccountToSpecificPackage(ProvisioningService service, ProvisioningService parentService, string accountId, string packageId);

        /// <summary>
        /// A new, not yet added service of the given name with its default properties.
        /// </summary>
        [OperationContract]
        ProvisioningService CreateService(string serviceName, ProvisioningService parentService, string accountId);

        [OperationContract]
        void DeleteService(ProvisioningService service, string accountId);

        [OperationContract]
        ProvisioningService[] FindServicesByNamesForAccount(string accountId, string[] serviceNames, ref PagingInfo pagingInfo);

        [OperationContract]
        ProvisioningService[] FindServicesByNamesForAccountWithDepth(string accountId, string[] serviceNames, ref PagingInfo pagingInfo, int depth);

        /// <summary>
        /// The services matching any of the criteria whose properties have the given values (null
        /// for any).
        /// </summary>
        [OperationContract]
        ProvisioningService[] FindServicesByPath(ServiceSearchCriteria[] criteria, Dictionary<string, string> properties, string accountId, string sortByPropertyName, bool sortAscending);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginFindServicesByPath(ServiceSearchCriteria[] criteria, Dictionary<string, string> properties, string accountId, string sortByPropertyName, bool sortAscending, AsyncCallback callback, object asyncState);

        ProvisioningService[] EndFindServicesByPath(IAsyncResult result);

        /// <summary>
        /// One page (numbered from 0) of FindServicesByPath; totalCount is set to the number of all
        /// matches.
        /// </summary>
        [OperationContract]
        ProvisioningService[] FindServicesByPathWithPaging(ref long totalCount, ServiceSearchCriteria[] criteria, Dictionary<string, string> properties, string accountId, string sortByPropertyName, bool sortAscending, int pageNumber, int pageSize);

        [OperationContract]
        ProvisioningService[] FindServicesByPathWithPagingAndDepth(ref long totalCount, ServiceSearchCriteria[] criteria, Dictionary<string, string> properties, string accountId, string sortByPropertyName, bool sortAscending, int pageNumber, int pageSize, int depth);

        [OperationContract]
        ProvisioningAccount GetAccount(string accountId);

        [OperationContract]
        LimitationByService[] GetChildServiceLimitCount(ProvisioningService parentService, string accountId, string serviceName);

        /// <summary>
        /// A service that lives directly on a server (such as a folder or file below a root folder)
        /// by its id, looked up below the last stored service above it.
        /// </summary>
        [OperationContract]
        ProvisioningService GetDirectProvisioningServiceById(string id, string serviceName, string accountId, ProvisioningService lastNonDirectService);

        [OperationContract]
        LimitationByService[] GetGlobalAddingPossibilities(string accountId, string[] serviceNames);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetGlobalAddingPossibilities(string accountId, string[] serviceNames, AsyncCallback callback, object asyncState);

        LimitationByService[] EndGetGlobalAddingPossibilities(IAsyncResult result);

        /// <summary>
        /// The number of services of the account matching each criterion, keyed by service name.
        /// </summary>
        [OperationContract]
        Dictionary<string, int> GetNumberOfServicesForAccount(ServiceSearchCriteria[] criteria, string accountId);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetNumberOfServicesForAccount(ServiceSearchCriteria[] criteria, string accountId, AsyncCallback callback, object asyncState);

        Dictionary<string, int> EndGetNumberOfServicesForAccount(IAsyncResult result);

        [OperationContract]
        LimitationByService[] GetPackageAddingPossibilities(string accountId, string packageId, string[] serviceNames);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetPackageAddingPossibilities(string accountId, string packageId, string[] serviceNames, AsyncCallback callback, object asyncState);

        LimitationByService[] EndGetPackageAddingPossibilities(IAsyncResult result);

        [OperationContract]
        ProvisioningRequest[] GetProvisioningRequestsByStatusAndTime(string accountId, string[] statuses, DateTime fromTime, DateTime toTime, ref PagingInfo pagingInfo);

        [OperationContract]
        ProvisioningService GetServiceById(string logicalId, string accountId);

        /// <summary>
        /// The services directly below a service that lives on a server; a page size of 0 lists
        /// them all.
        /// </summary>
        [OperationContract]
        ProvisioningService[] ListExistingDirectProvisioningServices(out int totalCount, ProvisioningService parentService, string accountId, int pageNumber, int pageSize, string sortByPropertyName, bool sortAscending);

        /// <summary>
        /// The child services of a service, with all descendants when recursive is true, from
        /// startIndex on and at most count of them.
        /// </summary>
        [OperationContract]
        ProvisioningService[] ListExistingServices(out int totalCount, ProvisioningService parentService, bool withProperties, string accountId, bool recursive, int startIndex, int count);

        [OperationContract]
        ProvisioningPackage[] ListPackagesForAccount(string accountId);

        [OperationContract]
        ProvisioningService ModifyService(ProvisioningService service, string accountId);
    }
}
