/*
 * The tests build AuditFilter values from a property name, an operator (an SqlOperator or a plain
 * string) and one value or an array, then compare GetCondition's SQL text with the names and
 * values of the SqlParameters from GetParameters. Invalid filters must throw ApplicationException
 * from the lambda that builds and renders them. The last test resets the ConfigurationManager
 * singleton with Destroy before and after, since a container set by one Initialize call outlives
 * it.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using Microsoft.Practices.Unity;
using Selmevik.ActionTrail.Base;
using Selmevik.ActionTrail.Base.Interfaces;
using Xunit;

namespace Selmevik.Tests
{
    /// <summary>
    /// 001: audit filters turned into SQL conditions with parameters, the search filter contracts,
    /// and the process-wide Unity container configured from the "unity" section (App.config).
    /// </summary>
    public class ActionTrailBaseTests
    {
        /// <summary>
        /// The unity section must map IAuditActionTypesDataAccessor to this type for the container
        /// test; it lists no types and hands updates back unchanged.
        /// </summary>
        public class ActionTypesInMemory : IAuditActionTypesDataAccessor
        {
            public AuditActionType[] ListAuditActionTypes()
            {
                return new AuditActionType[0];
            }

            public AuditActionType UpdateAuditActionType(AuditActionType auditActionType)
            {
                return auditActionType;
            }
        }

        private static string Parameters(AuditFilter filter)
        {
            // For example "@action_type_0=A;@action_type_1=B": each name joined to its value with
            // '=', parameters joined with ';'.
            return string.Join(";", filter.GetParameters<SqlParameter>().Select(p => p.ParameterName + "=" + p.Value));
        }

        [Fact]
        public void ComparisonTakesOneNamedParameter()
        {
            var filter = new AuditFilter("user_name", SqlOperator.Eq, "bob");

            // One value gives one parameter, named after the property with '@' in front.
            Assert.Equal("user_name = @user_name", filter.GetCondition());
            Assert.Equal("@user_name=bob", Parameters(filter));
            // A plain operator string such as "like" is accepted when it is one the filter allows.
            Assert.Equal("message like @message", new AuditFilter("message", "like", "%x%").GetCondition());
        }

        [Fact]
        public void InListsOneParameterPerValueAndNeedsValues()
        {
            var filter = new AuditFilter("action_type", SqlOperator.NotIn, new object[] { "A", "B" });

            // A list gets one parameter per value, numbered by position from _0.
            Assert.Equal("action_type NOT IN (@action_type_0,@action_type_1)", filter.GetCondition());
            Assert.Equal("@action_type_0=A;@action_type_1=B", Parameters(filter));
            // In with a single value instead of an array throws.
            Assert.Throws<ApplicationException>(() => new AuditFilter("action_type", SqlOperator.In, "A").GetCondition());
        }

        [Fact]
        public void BetweenTakesExactlyTwoValues()
        {
            var from = new DateTime(2026, 1, 1);
            var to = new DateTime(2026, 2, 1);
            var filter = new AuditFilter("time_stamp", SqlOperator.Between, new object[] { from, to });

            Assert.Equal("time_stamp BETWEEN @time_stamp_0 AND @time_stamp_1", filter.GetCondition());
            Assert.Equal(2, filter.GetParameters<SqlParameter>().Count);
            Assert.Throws<ApplicationException>(() => new AuditFilter("time_stamp", SqlOperator.Between, new object[] { from }).GetCondition());
        }

        [Fact]
        public void NullTestsTakeNoParameter()
        {
            // The cast picks the single-value overload; the null never becomes a parameter.
            var filter = new AuditFilter("reseller_id", SqlOperator.NotNull, (object)null);

            Assert.Equal("reseller_id IS NOT NULL", filter.GetCondition());
            Assert.Empty(filter.GetParameters<SqlParameter>());
        }

        [Fact]
        public void RefusesUnlistedOperatorsAndUnsafePropertyNames()
        {
            // An operator string outside the allowed ones throws, and so does a property name
            // holding spaces or ';'.
            Assert.Throws<ApplicationException>(() => new AuditFilter("user_name", "= 1 OR 1 =", "x").GetCondition());
            Assert.Throws<ApplicationException>(() => new AuditFilter("user_name; DROP TABLE audit", SqlOperator.Eq, "x").GetCondition());
        }

        [Fact]
        public void ContainerIsConfiguredFromTheUnitySectionUnlessOneWasGiven()
        {
            // Destroy drops the singleton, so Initialize reads the unity section afresh.
            ConfigurationManager.Destroy();
            ConfigurationManager.Instance.Initialize();
            Assert.IsType<ActionTypesInMemory>(ConfigurationManager.Instance.UnityContainer.Resolve<IAuditActionTypesDataAccessor>());

            var given = new UnityContainer();
            ConfigurationManager.Destroy();
            ConfigurationManager.Instance.Initialize(given);
            // A later Initialize without a container keeps the one given before.
            ConfigurationManager.Instance.Initialize();
            Assert.Same(given, ConfigurationManager.Instance.UnityContainer);
            // Reset again so other tests do not get the given, unconfigured container.
            ConfigurationManager.Destroy();
        }
    }
}
