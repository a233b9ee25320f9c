/*
 * SQL operator texts accepted by AuditFilter, which matches them in any case and writes the
 * caller's text into its condition.
 */
namespace Selmevik.ActionTrail.Base
{
    public static class SqlOperator
    {
        public const string Like = "LIKE";

        public const string In = "IN";

        public const string NotIn = "NOT IN";

        public const string Eq = "=";

        /// <summary>
        /// Not-equal is written "!=" rather than "&lt;&gt;", so the target database must accept
        /// that form.
        /// </summary>
        public const string NotEq = "!=";

        public const string Gt = ">";

        public const string Ge = ">=";

        public const string Lt = "<";

        public const string Le = "<=";

        /// <summary>
        /// Two-word operators are matched as whole strings, so the single space between words must
        /// be kept.
        /// </summary>
        public const string IsNull = "IS NULL";

        public const string NotNull = "IS NOT NULL";

        public const string Between = "BETWEEN";

        public const string And = "AND";

        public const string Or = "OR";
    }
}
