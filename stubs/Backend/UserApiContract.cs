// Stand-in for the user server's service contract: the synchronous operations of the client
// contract UserAPI.ISelmevikUserApi, under the same contract name and namespace, so the client's
// BeginGetUser/EndGetUser reach GetUser.
namespace Backend
{
    using System.ServiceModel;

    using Selmevik.Web.Plugin.ServiceReferences.UserAPI;

    [ServiceContract(Name = "ISelmevikUserApi", Namespace = "urn:selmevik:user-api")]
    public interface IUserApiContract
    {
        [OperationContract]
        SelmevikUser GetUser(string userName, bool includeIdentityProperties);

        [OperationContract]
        bool ResellerValidateUser(string username, string password, string rootDomain);

        [OperationContract]
        void UpdatePassword(string username, string newPassword, string oldPassword);
    }
}
