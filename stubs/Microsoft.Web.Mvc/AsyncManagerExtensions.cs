// Stand-in for MVC Futures' AsyncManager extensions: runs a Begin/End pair as one of the
// outstanding operations of an asynchronous action.
using System;
using System.Web.Mvc.Async;

namespace Microsoft.Web.Mvc
{
    public static class AsyncManagerExtensions
    {
        /// <summary>
        /// Counts the operation as outstanding and starts it; when it completes, endDelegate runs
        /// in the request's context and the operation is counted off, so the action's Completed
        /// method runs once every registered task has ended.
        /// </summary>
        public static void RegisterTask(this AsyncManager asyncManager, Func<AsyncCallback, IAsyncResult> beginDelegate, Action<IAsyncResult> endDelegate)
        {
            asyncManager.OutstandingOperations.Increment();
            AsyncCallback complete = ar =>
            {
                try
                {
                    asyncManager.Sync(() => endDelegate(ar));
                }
                finally
                {
                    asyncManager.OutstandingOperations.Decrement();
                }
            };

            var result = beginDelegate(ar =>
            {
                if (!ar.CompletedSynchronously)
                {
                    complete(ar);
                }
            });

            if (result.CompletedSynchronously)
            {
                complete(result);
            }
        }
    }
}
