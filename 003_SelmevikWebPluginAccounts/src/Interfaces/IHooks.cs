/*
 * Declare hooks that implementers run before and after the automation-server, billing and
 * service-merge stages of merging accounts, each receiving a stage-specific argument object.
 */
using Selmevik.Web.Plugin.Accounts.Models;

namespace Selmevik.Web.Plugin.Accounts.Interfaces
{
	public interface IMergeAccountHooks
	{
		void PreAutomationServerMerge(PreAutomationServerMergeArgs args);
		void PostAutomationServertMerge(PostAutomationServerMergeArgs args);

		void PreBillingMerge(PreBillingMergeArgs args);
		void PostBillingMerge(PostBillingMergeArgs args);
	}

	public interface IMergeAccountHookExtra
	{
		void PreMergeServices(MergeServicesArgs args);
		void PostMergeServices(MergeServicesArgs args);
	}
}
