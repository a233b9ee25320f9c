/*
 * Compresses a decorated action's response when the client's Accept-Encoding allows it. Gzip is
 * chosen over deflate whenever both are listed, the Content-Encoding header is added, and the
 * response filter is wrapped in the matching compression stream so all later output is compressed.
 */
namespace Selmevik.Web.Base.ActionFilters
{
    using System.IO.Compression;
    using System.Web.Mvc;

    public class CompressResponseAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            var request = filterContext.HttpContext.Request;
            var acceptEncoding = request.Headers["Accept-Encoding"];
            if (string.IsNullOrEmpty(acceptEncoding))
            {
                return;
            }

            // Upper-casing makes the match case-insensitive, so "gzip, deflate" and "GZip" both
            // choose gzip.
            acceptEncoding = acceptEncoding.ToUpperInvariant();
            var response = filterContext.HttpContext.Response;

            if (acceptEncoding.Contains("GZIP"))
            {
                response.AppendHeader("Content-encoding", "gzip");
                // The new stream wraps whatever filter was already set, so that earlier filter
                // receives the compressed bytes.
                response.Filter = new GZipStream(response.Filter, CompressionMode.Compress);
            }
            else if (acceptEncoding.Contains("DEFLATE"))
            {
                response.AppendHeader("Content-encoding", "deflate");
                response.Filter = new DeflateStream(response.Filter, CompressionMode.Compress);
            }
        }
    }
}
