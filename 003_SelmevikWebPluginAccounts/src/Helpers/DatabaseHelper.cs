/*
 * Copies a database service, with its database, user accounts and their privileges, into a target
 * account using a command executor. TransferDatabase checks the package id and calls
 * CreateNewDatabase. On any exception it logs it, calls RollbackToPreviousState and rethrows it
 * wrapped. On success it calls CleanUp. CreateNewDatabase sorts the source's children by name,
 * adds the new parent and its database, and resolves one host resource for the engine. It then
 * adds each account pinned to that resource, followed by that account's privileges service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers.ActionTrail;
using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;
using Selmevik.Web.Plugin.Accounts.Commands;
using Selmevik.Web.Plugin.Accounts.ServiceCommands.Commands;

namespace Selmevik.Web.Plugin.Accounts.Helpers
{
	internal class DatabaseHelper
	{
		internal static ProvisioningService TransferDatabase(ProvisioningService sourceCsDatabase,
			string targetAccount, string packageId, CoreCommandExecutor commandExecutor)
		{
			// A null or empty package id is rejected before any command runs, so this path never
			// needs a rollback.
			if (string.IsNullOrEmpty(packageId))
			{
				throw new Exception("Package id cannot be empty!");
			}

			ProvisioningService newCsDatabase = null;
			try
			{
				newCsDatabase = CreateNewDatabase(sourceCsDatabase, targetAccount, packageId, commandExecutor);
			}
			catch (Exception ex)
			{
				HostingControlPanelLogger.LogHostingControlPanelException(ex);
				// The executor is rolled back before the wrapped exception leaves, and the
				// original failure is kept as its inner exception.
				commandExecutor.RollbackToPreviousState();
				throw new Exception("Transferring database failed", ex);
			}

			// CleanUp is reached only when CreateNewDatabase returned without throwing.
			commandExecutor.CleanUp();

			if (newCsDatabase == null)
			{
				throw new Exception("Something is wrong with database transfer, please check services and accounts.");
			}
			return newCsDatabase;
		}

		private static ProvisioningService CreateNewDatabase(ProvisioningService sourceCsDatabase,
			string targetAccount, string newPackageId, CoreCommandExecutor commandExecutor)
		{
			// These are the accepted names for the source's database child, which sets the
			// engine-specific names below.
			string[] possibleDatabaseServices = { "CsMySqlDatabase", "CsMSSQLDatabase", "CsPostgreSQLDatabase" };
			int count;
			// Lists the source's children under its owning account, from offset 0 with a limit of
			// Int16.MaxValue (32767).
			List<ProvisioningService> childServices = commandExecutor.coreApi.ListExistingServices(out count, sourceCsDatabase, true, sourceCsDatabase.AccountOwnerId, true, 0, Int16.MaxValue).ToList();
			// The database child is the first whose lower-cased name contains "database". The name
			// check below reads it, so the source must have such a child.
			ProvisioningService sourceSqlDatabase = childServices.FirstOrDefault(p => p.name.ToLower().Contains("database"));
			// Matching is case-insensitive on a substring. For example, a child named
			// "CsMySqlAccount" lowers to "csmysqlaccount" and is copied as a user.
			List<ProvisioningService> sourceDatabaseUsers = childServices.Where(s => s.name.ToLower().Contains("account")).ToList();
			if (!possibleDatabaseServices.Contains(sourceSqlDatabase.name))
			{
				throw new Exception("Unknown database service type");
			}

			// Only this top-level add passes the package id. The database and accounts below are
			// added without one.
			ProvisioningService newCsDatabase = commandExecutor.ExecuteCommand(new AddServiceCommand(sourceCsDatabase, null, null, targetAccount, null, newPackageId));

			if (newCsDatabase == null)
			{
				throw new Exception("Cannot proceed without new target parent CsDatabase service.");
			}

			ProvisioningService newMainDatabaseService = commandExecutor.ExecuteCommand(new AddServiceCommand(sourceSqlDatabase, null, newCsDatabase, targetAccount, null));
			// The MySQL names are the default. After the check above, they remain only when the
			// child is CsMySqlDatabase.
			string databaseRootName = "MySQLDatabase";
			string databaseAccountRootName = "MySQLAccount";
			if (sourceSqlDatabase.name == "CsMSSQLDatabase")
			{
				databaseRootName = "MSSQLDatabase";
				databaseAccountRootName = "MSSQLLogin";
			}
			else if (sourceSqlDatabase.name == "CsPostgreSQLDatabase")
			{
				databaseRootName = "PostgreSQLDatabase";
				databaseAccountRootName = "PostgreSQLAccount";
			}
			// Looks under the newly added database in the target account. Anything other than
			// exactly one match aborts, and the caller then rolls back.
			List<ProvisioningService> foundServices = GeneralHelper.GetServicesByPath(databaseRootName, string.Empty, newMainDatabaseService, targetAccount, commandExecutor.coreApi);
			if (foundServices.Count != 1)
			{
				throw new Exception(string.Format("Cannot load service for resource from target account {0}.", targetAccount));
			}
			ProvisioningSimpleService serviceForResource = foundServices[0] as ProvisioningSimpleService;
			// One request is built here and shared by every account added in the loop.
			ResourceRequestDescription resourceRequest = CreateNewResourceRequestDecription(serviceForResource, databaseAccountRootName);
			// If the source has no account children, only the parent and its database are created.
			foreach (ProvisioningService databaseUser in sourceDatabaseUsers)
			{
				AddAccount(databaseUser, newCsDatabase, targetAccount, databaseRootName, resourceRequest,
					commandExecutor);
			}
			return newCsDatabase;
		}

		/// <summary>
		/// Adds the account under the new parent rather than under the SQL database, then copies
		/// its privileges. databaseName receives the engine root name, such as
		/// "PostgreSQLDatabase".
		/// </summary>
		private static void AddAccount(ProvisioningService sourceAccount, ProvisioningService targetParentCsDatabase,
			string targetAccount, string databaseName, ResourceRequestDescription resourceRequest,
			CoreCommandExecutor commandExecutor)
		{
			ProvisioningService newAccount = commandExecutor.ExecuteCommand(new AddServiceCommand(sourceAccount,
					null, targetParentCsDatabase, targetAccount, new[] { resourceRequest }));

			// For example, "MSSQLDatabase" maps to "CsMSSQLDatabasePrivileges". Any other value
			// keeps the MySQL name.
			string serviceName = "CsMysqlDatabasePrivileges";
			if (databaseName == "MSSQLDatabase")
			{
				serviceName = "CsMSSQLDatabasePrivileges";
			}
			else if (databaseName == "PostgreSQLDatabase")
			{
				serviceName = "CsPostgreSQLDatabasePrivileges";
			}
			AddDatabasePrivileges(sourceAccount, serviceName, newAccount, commandExecutor);
		}

		/// <summary>
		/// Reads the first privileges service under the source account, as its owner sees it, and
		/// copies it under the newly added account for the target owner. If none is found, it
		/// throws and the whole transfer is rolled back.
		/// </summary>
		private static void AddDatabasePrivileges(ProvisioningService sourceParentAccount, string serviceName, ProvisioningService targetParentService,
			CoreCommandExecutor commandExecutor)
		{
			ProvisioningService childService = GeneralHelper.GetServicesByPath(serviceName,
				string.Empty, sourceParentAccount, sourceParentAccount.AccountOwnerId, commandExecutor.coreApi).FirstOrDefault();
			if (childService == null)
			{
				throw new Exception(string.Format("Cannot load {0} from target account {1}.",
					serviceName, targetParentService.AccountOwnerId));
			}
			commandExecutor.ExecuteCommand(new AddServiceCommand(childService, null, targetParentService,
				targetParentService.AccountOwnerId));

		}

		/// <summary>
		/// Builds an ExactResource request whose resourceName extension is the host resource's name
		/// and whose root simple service is the account name, such as "MSSQLLogin".
		/// </summary>
		private static ResourceRequestDescription CreateNewResourceRequestDecription(ProvisioningSimpleService serviceForResource,
	string serviceName)
		{
			var resourceRequest = new ResourceRequestDescription();
			resourceRequest.PolicyName = "ExactResource";
			resourceRequest.RequestExtensions = new Dictionary<string, string>();
			resourceRequest.rootSimpleServiceName = serviceName;
			resourceRequest.RequestExtensions.Add("resourceName", serviceForResource.HostResource.name);
			return resourceRequest;
		}
	}
}
