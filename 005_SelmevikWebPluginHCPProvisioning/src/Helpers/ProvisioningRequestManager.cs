/*
 * Wraps provisioning requests returned by the core service and reads their serialized XML
 * description. GetRequests fetches an account's requests by status and time range and wraps each
 * one. Each wrapper parses its XML once, in the constructor. CreateServiceFromRequest rebuilds a
 * provisioning service object from the first action in that XML.
 */
using Selmevik.Web.Plugin.ServiceReferences;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Selmevik.Web.Plugin.HCP.Provisioning.Helpers
{
	public class ProvisioningRequest
	{
		private CoreAPI.ProvisioningRequest request;
		private XElement requestDescription;

		public ProvisioningRequest(CoreAPI.ProvisioningRequest request)
		{
			this.request = request;
			// An empty SerializedRequest leaves requestDescription null. Username and Errors then
			// return empty values, and CreateServiceFromRequest returns null.
			if (!string.IsNullOrEmpty(request.SerializedRequest))
			{
				requestDescription = XElement.Parse(request.SerializedRequest);
			}
		}

		public DateTime Time { get { return request.DateTimeCreated; } }

		public string Username
		{
			get
			{
				if (requestDescription == null) return string.Empty;

				var attrib = requestDescription.Attribute("user");
				return null == attrib ? string.Empty : attrib.Value;
			}
		}

		public IEnumerable<string> Errors
		{
			get
			{
				if (requestDescription == null) return Enumerable.Empty<string>();

				// This is evaluated lazily on each enumeration. Every matched exception element
				// needs a message attribute, or enumerating throws.
				return requestDescription.XPathSelectElements("/exceptions/exception")
					.Select(e => e.Attribute("message").Value);
			}
		}

		public string AccountId { get { return request.AccountId; } }
		public string Status { get { return request.Status; } }
		public XElement RequestDescription { get { return requestDescription; } }
		public string Id { get { return request.Id.ToString(); } }
		public CoreAPI.ProvisioningRequest RequestFromAPI { get { return request; } }
	}

	public class ProvisioningRequestManager
	{
		/// <summary>
		/// requestStatuses must not be null, because it is converted to an array for the service
		/// call.
		/// </summary>
		public static List<ProvisioningRequest> GetRequests(DateTime fromTime, DateTime toTime, string accountId,
			List<string> requestStatuses)
		{
			var coreService = SelmevikServiceChannelManager.GetCoreService();
			var pagingInfo = new CoreAPI.PagingInfo();
			pagingInfo.PageNumber = 0;
			pagingInfo.PageSize = 0;

			var provisioningRequests = coreService.GetProvisioningRequestsByStatusAndTime(accountId, requestStatuses.ToArray(), fromTime,
				toTime, ref pagingInfo);

			return provisioningRequests.Select(
				(provisioningRequest) =>
					new ProvisioningRequest(provisioningRequest)).ToList();
		}

		protected static CoreAPI.ProvisioningService CreateServiceFromRequest(ProvisioningRequest request)
		{
			if(request.RequestDescription == null) {
				return null;
			}else {
				var service = new CoreAPI.ProvisioningService();
				service.AccountOwnerId = request.AccountId;
				// Only the first action is read. Its service element and name attribute must
				// exist; otherwise the XPath result is null and reading the attribute throws.
				service.name = request.RequestDescription.XPathSelectElement("/actions/action[1]/service").Attribute("name").Value;

				// A property without a value attribute gets a null value. keyProp is required and
				// must parse as a boolean, such as "true" or "false".
				var propertyElements = request.RequestDescription.XPathSelectElements("/actions/action[1]/service/property").Select(
					propertyEl =>
						new CoreAPI.ProvisioningServiceProperty
						{
							Name = propertyEl.Attribute("name").Value,
							propStringValue = (propertyEl.Attribute("value") != null) ? propertyEl.Attribute("value").Value : null,
							IsKey = bool.Parse(propertyEl.Attribute("keyProp").Value)
						});

				service.properties = propertyElements.ToArray();

				// Only these two request statuses set Status; any other leaves the service's
				// status as it was when the object was created.
				if(request.Status == "Failed")
				{
					service.Status = CoreAPI.StatusType.Error;
				}else if(request.Status == "RollbackFailed")
				{
					service.Status = CoreAPI.StatusType.Disabled;
				}

				return service;
			}
		}
	}
}
