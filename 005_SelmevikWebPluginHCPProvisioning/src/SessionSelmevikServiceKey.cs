/*
 * Serializable key pairing a service name with a provisioning description ID, compared and hashed
 * without regard to letter case so it can index dictionaries.
 */
using System;
using System.Web;

namespace Selmevik.Web.Plugin.HCP.Provisioning
{
    [Serializable]
    public class SessionSelmevikServiceKey
    {
        public string ServiceName { get; set; }
        public string ProvisioningDescriptionID { get; set; }
        /// <summary>
        /// Both properties must be non-null on both keys or ToLower throws; any object that is not
        /// a key compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            SessionSelmevikServiceKey key = obj as SessionSelmevikServiceKey;
            if (key == null)
            {
                return false;
            }
            return key.ProvisioningDescriptionID.ToLower() == ProvisioningDescriptionID.ToLower() && key.ServiceName.ToLower() == ServiceName.ToLower();
        }
        /// <summary>
        /// Hashes the lower-cased strings, so keys that compare equal also hash equally.
        /// </summary>
        public override int GetHashCode()
        {
            return ProvisioningDescriptionID.ToLower().GetHashCode() ^ ServiceName.ToLower().GetHashCode();
        }


    }
}
