namespace Selmevik.Common.Authorization
{
    using System.Collections.Generic;

    /// <summary>
    /// Decides whether the current user may perform operations, resolved from the Unity container.
    /// </summary>
    public interface IAuthorizationManager
    {
        /// <summary>
        /// Whether the user has every required operation within the scope; otherwise reason says why.
        /// </summary>
        bool IsAuthorized(List<string> requiredOperations, out string reason, string scope);

        /// <summary>
        /// Whether the user has every required operation on the account; otherwise reason says why.
        /// </summary>
        bool IsAuthorized(List<string> requiredOperations, string accountName, out string reason);
    }
}
