/*
 * Keys of Account.Addresses; loading billing details fills all three.
 */
namespace Selmevik.Web.Plugin.HCP.Billing.Interface
{
    public enum AccountAddressType
    {
        Main,
        Billing,
        Shipping
    }
}
