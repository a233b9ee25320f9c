using System;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Web.Mvc;
using Selmevik.Web.Plugin.HCP.Billing.Interface;

namespace Selmevik.Web.Plugin.Validation.ValidationAttributes
{
    /// <summary>
    /// The value must be the number of an account whose parent is the signed-in user's account
    /// (one of the reseller's customers). An empty value passes. Checked on the server only,
    /// through CustomerValidator.
    /// </summary>
    public class CustomerValidationAttribute : ValidationAttribute
    {
        public CustomerValidationAttribute()
            : base("{0} is not one of your customers.")
        {
        }

        public override bool IsValid(object value)
        {
            var number = value as string;
            if (string.IsNullOrEmpty(number))
            {
                return true;
            }

            var billingService = BillingServiceProvider.Instance.GetBillingService();
            var owner = billingService.GetAccountByLogin(Thread.CurrentPrincipal.Identity.Name, false);
            var customer = billingService.GetAccountByNumber(number, false);
            return owner != null && customer != null && string.Equals(customer.ParentAccountId, owner.Id, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Adapter registered for CustomerValidationAttribute: the server check only.
        /// </summary>
        public class CustomerValidator : DataAnnotationsModelValidator<CustomerValidationAttribute>
        {
            public CustomerValidator(ModelMetadata metadata, ControllerContext context, CustomerValidationAttribute attribute)
                : base(metadata, context, attribute)
            {
            }
        }
    }
}
