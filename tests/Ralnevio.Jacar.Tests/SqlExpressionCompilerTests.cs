/*
 * Parses a formula into a condition, binds it to the Item type from the entity tests, sets named
 * parameters and compiles the condition to SQL text. Property paths come out between dollar signs,
 * and every operation is wrapped in its own parentheses, so the nesting follows the parse tree.
 */
using System;
using Ralnevio.Jacar.Data.SqlServer;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;
using Xunit;

namespace Ralnevio.Jacar.Tests
{
    public class SqlExpressionCompilerTests
    {
        private static string Compile(string formula, params object[] parameters)
        {
            var condition = new Condition(Expression.Parse(formula));
            ExpressionBinder.Bind(condition.Expression, typeof(EntityTests.Item));
            // Parameters arrive as alternating names and values, so the loop steps by two.
            for (int i = 0; i < parameters.Length; i += 2)
                condition.SetParameterValue((string)parameters[i], parameters[i + 1]);
            return new SqlExpressionCompiler().Compile(condition);
        }

        [Fact]
        public void WritesPathsOperatorsAndQuotedStringsWithQuotesDoubledForTheProcedureArgument()
        {
            // Strings are quoted with their quotes doubled, and then the whole text is doubled
            // once more because it goes inside '{0}'.
            Assert.Equal(
                "(($Name$ = ''bolt''''s'') AND (($Owner.Name$ = ''O''''Brien'') OR ($ID$ <> 7)))",
                Compile("Name = @name && (Owner.Name == \"O'Brien\" | ID != 7)", "name", "bolt's"));

            // Precedence is kept: Version * 2 + 1 becomes ((Version * 2) + 1), and % binds tighter
            // than the minus.
            Assert.Equal(
                "((NOT ($Name$ LIKE ''b%'')) AND ((($Version$ * 2) + 1) >= (5 - ($Version$ % 3))))",
                Compile("!(Name like \"b%\") && Version * 2 + 1 >= 5 - Version % 3"));

            // An empty formula compiles to an empty string, while a function call such as upper
            // throws NotSupportedException.
            Assert.Equal(string.Empty, Compile(""));
            Assert.Throws<NotSupportedException>(() => Compile("upper(Name) = \"BOLT\""));
        }

        /// <summary>
        /// Null is handled on either side: null != Name still gives IS NOT NULL, and a negated
        /// comparison stays NOT around an IS NULL test.
        /// </summary>
        [Fact]
        public void ComparisonsWithNullBecomeIsNullTests()
        {
            // An unset parameter is null as well.
            Assert.Equal(
                "((($Owner$ IS NULL) AND ($Name$ IS NOT NULL)) OR (NOT ($Owner.Name$ IS NULL)))",
                Compile("Owner = null && null != Name || !(Owner.Name == @missing)"));
        }

        [Fact]
        public void InlinesEntitiesAsTheirIdAndEnumsAndBoolsAsNumbers()
        {
            var owner = new EntityTests.Owner { ID = new EntityID(42) };

            // The owner with ID 42 is inlined as 42, Wednesday as 3 and false as 0, while a bare
            // boolean member becomes a comparison with 1.
            Assert.Equal(
                "(((($Owner$ = 42) AND ($Day$ = 3)) AND ($Active$ = 0)) AND ($Archived$ = 1))",
                Compile("Owner = @owner && Day = @day && Active = @active && Archived",
                    "owner", owner, "day", DayOfWeek.Wednesday, "active", false));

            // An EntityID is inlined as its key, and EntityID.Null counts as null, so it becomes
            // IS NULL.
            Assert.Equal(
                "(($ID$ = 5) OR ($Owner$ IS NULL))",
                Compile("ID = @id || Owner = @none", "id", new EntityID(5), "none", EntityID.Null));
        }
    }
}
