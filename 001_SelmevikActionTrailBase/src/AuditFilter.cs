/*
 * Builds one parameterized SQL condition and its matching DbParameter list from a property name,
 * an operator and either one value or a value array. GetCondition first checks the name against an
 * identifier pattern and the operator against a fixed set. It then writes placeholders derived
 * from the property name. GetParameters creates parameters under those same names, so the filter's
 * fields must not change between the two calls. IN and NOT IN need a non-empty array, BETWEEN
 * exactly two values, and IS NULL or IS NOT NULL take none.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace Selmevik.ActionTrail.Base
{
    [DataContract]
    public class AuditFilter
    {
        /// <summary>
        /// Operator texts the filter accepts. Matching ignores case, so "like" passes as well as
        /// "LIKE".
        /// </summary>
        private static readonly HashSet<string> AllowedOperators = new HashSet<string>(
            new[]
            {
                SqlOperator.Like, SqlOperator.In, SqlOperator.NotIn, SqlOperator.Eq, SqlOperator.NotEq,
                SqlOperator.Gt, SqlOperator.Ge, SqlOperator.Lt, SqlOperator.Le, SqlOperator.IsNull,
                SqlOperator.NotNull, SqlOperator.Between, SqlOperator.And, SqlOperator.Or
            },
            StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Accepts only identifiers that start with a letter or underscore, such as "time_stamp";
        /// "time stamp" or "a;b" fail. This matters because the name is written straight into the
        /// condition text.
        /// </summary>
        private static readonly Regex PropertyNamePattern = new Regex("^[A-Za-z_][A-Za-z0-9_]*$");

        public AuditFilter()
        { }

        /// <summary>
        /// Single-value form, bound as one unnumbered parameter by the non-array branch.
        /// </summary>
        public AuditFilter(string propertyName, string sqlOperator, object value)
        {
            this.PropertyName = propertyName;
            this.Operator = sqlOperator;
            this.Value = value;
        }

        /// <summary>
        /// Array form, for IN, NOT IN and BETWEEN, whose placeholders are numbered by position.
        /// </summary>
        public AuditFilter(string propertyName, string sqlOperator, object[] values)
        {
            this.PropertyName = propertyName;
            this.Operator = sqlOperator;
            this.Values = values;
        }

        [DataMember]
        public string PropertyName { get; set; }

        [DataMember]
        public string Operator { get; set; }

        [DataMember]
        public object Value { get; set; }

        [DataMember]
        public object[] Values { get; set; }

        public virtual string GetCondition()
        {
            this.EnsureSafeCondition();

            string condition = this.PropertyName + " " + this.Operator + " ";

            if (this.HasNoValue())
            {
                // Null checks get no placeholder, so the trailing space is trimmed: "username"
                // with "IS NULL" yields "username IS NULL".
                return condition.TrimEnd();
            }

            // The operator is compared upper-cased, so "in" and "IN" take the same path, though
            // the condition text keeps the caller's casing.
            if (this.Operator.ToUpperInvariant() == "IN" || this.Operator.ToUpperInvariant() == "NOT IN")
            {
                if (this.Values == null || this.Values.Length == 0)
                {
                    throw
                        new ApplicationException("Operator " + this.Operator.ToUpperInvariant() +
                            " requires array of values.");
                }

                // One placeholder per value, numbered from zero: "severity" with three values
                // gives "severity IN (@severity_0,@severity_1,@severity_2)".
                condition +=
                    "(" +
                    string.Join(
                        ",",
                        this.Values.Select((value, index) =>
                            this.GetParamName(index))) +
                    ")";
            }
            else if (this.Operator.ToUpperInvariant() == "BETWEEN")
            {
                if (this.Values == null || this.Values.Length != 2)
                {
                    throw
                        new ApplicationException("Operator BETWEEN requires array with 2 elements.");
                }

                // Example: "time_stamp BETWEEN @time_stamp_0 AND @time_stamp_1", matching the two
                // indexed parameters built from Values.
                condition +=
                    this.GetParamName(0) +
                    " AND " +
                    this.GetParamName(1);
            }
            else
            {
                // Any other operator takes a single unnumbered placeholder, e.g. "account_id =
                // @account_id", bound to Value.
                condition +=
                    this.GetParamName();
            }

            return condition;
        }

        /// <summary>
        /// Returns one parameter per placeholder. T can be any ADO.NET provider's parameter type
        /// that has a parameterless constructor.
        /// </summary>
        public virtual List<T> GetParameters<T>()
            where T : DbParameter, new()
        {
            List<T> list = new List<T>();

            if (this.HasNoValue())
            {
                return list;
            }

            // A non-empty Values array takes precedence over Value. Indexed names line up with the
            // IN and BETWEEN placeholders.
            if (this.Values != null && this.Values.Length > 0)
            {
                list.AddRange(
                    this.Values.Select((t, index) => new T
                    {
                        ParameterName = this.GetParamName(index),
                        Value = t
                    }));
            }
            else
            {
                // With no array, Value is bound under the plain "@PropertyName" name, even when it
                // is null.
                list.Add(new T
                {
                    ParameterName = this.GetParamName(),
                    Value = this.Value
                });
            }

            return list;
        }

        /// <summary>
        /// A null or empty name or operator skips its check here. Operator lookup ignores case
        /// because the set was built with OrdinalIgnoreCase.
        /// </summary>
        private void EnsureSafeCondition()
        {
            if (!string.IsNullOrEmpty(this.PropertyName) && !PropertyNamePattern.IsMatch(this.PropertyName))
            {
                throw new ApplicationException("Invalid property name in filter.");
            }

            if (!string.IsNullOrEmpty(this.Operator) && !AllowedOperators.Contains(this.Operator))
            {
                throw new ApplicationException("Operator " + this.Operator + " is not supported.");
            }
        }

        /// <summary>
        /// IS NULL and IS NOT NULL compare with no value, so they take no parameter.
        /// </summary>
        private bool HasNoValue()
        {
            return string.Equals(this.Operator, SqlOperator.IsNull, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(this.Operator, SqlOperator.NotNull, StringComparison.OrdinalIgnoreCase);
        }

        private string GetParamName(int? index = null)
        {
            if (index != null)
            {
                return string.Format("@{0}_{1}", this.PropertyName, index);
            }

            return "@" + this.PropertyName;
        }
    }
}
