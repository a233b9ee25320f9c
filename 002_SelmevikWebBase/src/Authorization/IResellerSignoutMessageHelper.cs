using Microsoft.IdentityModel.Protocols.WSFederation;
using System;

namespace Selmevik.Web.Base.Authorization
{
    /// <summary>
    /// Builds a WS-Federation sign-out request for a reseller, based on the reseller id in the
    /// request URL.
    /// </summary>
    public interface IResellerSignoutMessageHelper
    {
        /// <summary>
        /// If the resellerid is in the url of the requestedUri and the identififation reseller domain responds then a signout request message is constracted and teh function returns true.
        /// </summary>
        /// <param name="requestedUri">Uri that is going to be checked for resellerid, requestedUri parameter has to contain absolute url.</param>
        /// <param name="message">In case of success, the generated signout request message is returned, here.</param>
        /// <returns>True when message was sucessfully generated, otherwise false.</returns>
        bool GetSignoutRequestMessage(string requestedUri, out SignOutRequestMessage message);
    }
}
