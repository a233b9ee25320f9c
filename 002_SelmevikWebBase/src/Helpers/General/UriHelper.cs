using System;
using System.Linq;

namespace Selmevik.Web.Base.Helpers.General
{
    public class UriHelper
    {
        // Return the Root domain (Skip 1 means we will remove the www part)
        public static string GetRootDomain(string uri, int skip = 1)
        {
            return string.Join(".", new Uri(uri).Host.Split('.').Skip(skip).ToArray());
        }
    }
}
