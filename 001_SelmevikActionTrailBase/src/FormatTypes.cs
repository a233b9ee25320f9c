/*
 * Format type names whose values equal their constant names; for example, Default is "Default".
 */
namespace Selmevik.ActionTrail.Base
{
    public static class FormatTypes
    {
        public const string ApiCallSerialized = "ApiCallSerialized";

        public const string ExceptionSerialized = "ExceptionSerialized";

        public const string Default = "Default";
    }
}
