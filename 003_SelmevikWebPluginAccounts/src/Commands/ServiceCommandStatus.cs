/*
 * Two-state enum recording whether a service command has run.
 */
namespace Selmevik.Web.Plugin.Accounts.Commands
{
	internal enum ServiceCommandStatus
	{
		NotExecuted = 0,
		Executed = 1
	}
}
