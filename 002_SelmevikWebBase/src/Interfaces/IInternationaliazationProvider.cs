/*
 * Contract that returns a CultureInfo; implementers decide how it is chosen.
 */
using System.Globalization;

namespace Selmevik.Web.Base.Interfaces
{
    public interface IInternationaliazationProvider
    {
        CultureInfo FetchCultureInfo();
    }
}
