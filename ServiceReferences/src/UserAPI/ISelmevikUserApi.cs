namespace Selmevik.Web.Plugin.ServiceReferences.UserAPI
{
    using System;
    using System.ServiceModel;

    /// <summary>
    /// The user API: the users that sign in and their identity properties. GetUser also has the
    /// client-side asynchronous form BeginGetUser/EndGetUser (same action).
    /// </summary>
    [ServiceContract(Namespace = "urn:selmevik:user-api")]
    public interface ISelmevikUserApi
    {
        /// <summary>
        /// The user of the given name, or null; with its identity properties when asked for.
        /// </summary>
        [OperationContract]
        SelmevikUser GetUser(string userName, bool includeIdentityProperties);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetUser(string userName, bool includeIdentityProperties, AsyncCallback callback, object asyncState);

        SelmevikUser EndGetUser(IAsyncResult result);

        /// <summary>
        /// True when the user of the reseller with the given root domain has that password.
        /// </summary>
        [OperationContract]
        bool ResellerValidateUser(string username, string password, string rootDomain);

        /// <summary>
        /// Sets the user's password; when oldPassword is not empty it must be the current one.
        /// </summary>
        [OperationContract]
        void UpdatePassword(string username, string newPassword, string oldPassword);
    }
}
