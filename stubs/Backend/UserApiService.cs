// Stand-in for the user server (UserAPI): the users of the data file, their identity properties and
// passwords.
namespace Backend
{
    using System.Collections.Generic;
    using System.ServiceModel;

    using Selmevik.Web.Plugin.ServiceReferences.UserAPI;

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, IncludeExceptionDetailInFaults = true)]
    public class UserApiService : ISelmevikUserApi
    {
        private readonly World world;

        public UserApiService(World world)
        {
            this.world = world;
        }

        public SelmevikUser GetUser(string userName, bool includeIdentityProperties)
        {
            lock (this.world.Sync)
            {
                var user = this.world.FindUser(userName);
                if (user == null)
                {
                    return null;
                }

                return new SelmevikUser { IdentityProperties = includeIdentityProperties ? new Dictionary<string, string>(user.Properties) : null };
            }
        }

        public bool ResellerValidateUser(string username, string password, string rootDomain)
        {
            lock (this.world.Sync)
            {
                var user = this.world.FindUser(username);
                return user != null && user.Password == password && user.IsOfReseller(rootDomain);
            }
        }

        public void UpdatePassword(string username, string newPassword, string oldPassword)
        {
            lock (this.world.Sync)
            {
                var user = this.world.FindUser(username);
                if (user == null)
                {
                    throw new FaultException("Unknown user '" + username + "'.");
                }

                if (!string.IsNullOrEmpty(oldPassword) && oldPassword != user.Password)
                {
                    throw new FaultException("The current password of user '" + username + "' is not the one given.");
                }

                user.Password = newPassword;
            }
        }

        // The server answers GetUser; the client's BeginGetUser/EndGetUser is the same operation.
        System.IAsyncResult ISelmevikUserApi.BeginGetUser(string userName, bool includeIdentityProperties, System.AsyncCallback callback, object asyncState) => throw new System.NotSupportedException();

        SelmevikUser ISelmevikUserApi.EndGetUser(System.IAsyncResult result) => throw new System.NotSupportedException();
    }
}
