/*
 * Each merge-account hook here ignores its arguments and passes
 * HostingControlPanelLogger.LogHostingControlPanelException a new Exception whose message names
 * that hook.
 */
using Selmevik.Web.Plugin.Accounts.Interfaces;
using Selmevik.Web.Plugin.Accounts.Models;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers.ActionTrail;
using System;

namespace InternalTransferCustomPlugin
{
    /// <summary>
    /// Holds no state, so the hooks can be called in any order and none depends on another.
    /// </summary>
    public class TestPlugin : IMergeAccountHooks, IMergeAccountHookExtra
    {
        public void PostAutomationServertMerge(PostAutomationServerMergeArgs args)
        {
            // The Exception is only constructed, never thrown, so it carries no stack trace; only
            // its message distinguishes the hook.
            HostingControlPanelLogger.LogHostingControlPanelException(new Exception("PostAutomationServertMerge fired."));
        }

        public void PostBillingMerge(PostBillingMergeArgs args)
        {
            HostingControlPanelLogger.LogHostingControlPanelException(new Exception("PostBillingMerge fired."));
        }

        public void PreAutomationServerMerge(PreAutomationServerMergeArgs args)
        {
            HostingControlPanelLogger.LogHostingControlPanelException(new Exception("PreAutomationServerMerge fired."));
        }

        public void PreBillingMerge(PreBillingMergeArgs args)
        {
            HostingControlPanelLogger.LogHostingControlPanelException(new Exception("PreBillingMerge fired."));
        }

        /// <summary>
        /// PreMergeServices and PostMergeServices take the same MergeServicesArgs type, so their
        /// messages are what tells their log entries apart.
        /// </summary>
        public void PreMergeServices(MergeServicesArgs args)
        {
            HostingControlPanelLogger.LogHostingControlPanelException(new Exception("PreMergeServices fired."));
        }

        public void PostMergeServices(MergeServicesArgs args)
        {
            HostingControlPanelLogger.LogHostingControlPanelException(new Exception("PostMergeServices fired."));
        }
    }
}
