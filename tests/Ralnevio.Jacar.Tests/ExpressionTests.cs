/*
 * Checks the expression language from end to end: formulas are parsed with Expression.Parse,
 * wrapped in a Condition that holds named parameters, and then evaluated against plain objects or
 * used to filter lists. The shared Bolt part and the Eval helper feed most theories, so the
 * expected values below follow from Bolt's fields. Result types matter, because Assert.Equal on
 * objects fails when an int is compared with a double. The last three facts run multi-clause
 * conditions over small lists, where each entry is built to fail exactly one clause.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ralnevio.Common.Exceptions;
using Ralnevio.Jacar.Expressions;
using Xunit;

namespace Ralnevio.Jacar.Tests
{
    public class ExpressionTests
    {
        /// <summary>
        /// A flat root object. Its members are read by name in formulas such as Price, Count and
        /// Name.
        /// </summary>
        public class Part
        {
            public double Price { get; set; }
            public int Count { get; set; }
            public string Name { get; set; }
            public string Note { get; set; }
            public Guid Uuid { get; set; }
        }

        // Plain stand-ins for the Triceps entities the quoted formulas read. References between
        // entities are compared through their ids, as the SQL form of a condition does.
        public enum ProductOrderStatusType { Start, Success, Failure }
        public class Status { public ProductOrderStatusType Type { get; set; } }
        public class ProductOrderItem { public int ProductOrder { get; set; } }
        /// <summary>
        /// ReferenceOut is nullable so that a formula can test it against null. Status and
        /// ProductOrderItem give the dotted paths that the conditions walk.
        /// </summary>
        public class Sequence
        {
            public string Label { get; set; }
            public Guid ReferenceIn { get; set; }
            public string ReferenceInType { get; set; }
            public Guid? ReferenceOut { get; set; }
            public string ReferenceOutType { get; set; }
            public Status Status { get; set; }
            public ProductOrderItem ProductOrderItem { get; set; }
        }
        public class Assignment
        {
            public int Site { get; set; }
            public int Warehouse { get; set; }
            public string State { get; set; }
        }
        public class AssignmentProductItem
        {
            public string Label { get; set; }
            public int Product { get; set; }
            public Assignment Assignment { get; set; }
        }

        /// <summary>
        /// Name is padded with spaces so the trim cases have something to strip. Note stays null
        /// for the null comparisons.
        /// </summary>
        private static readonly Part Bolt = new Part { Price = 10, Count = 4, Name = " bolt ", Uuid = new Guid("11111111-1111-1111-1111-111111111111") };

        /// <summary>
        /// Parameters come in name/value pairs at even and odd positions, so an odd count runs past
        /// the end of the array. Evaluation uses the expression held by the condition, which is why
        /// parameter values set on the condition are visible to it.
        /// </summary>
        private static object Eval(string formula, object root, params object[] parameters)
        {
            var condition = new Condition(Expression.Parse(formula));
            for (int i = 0; i < parameters.Length; i += 2)
                condition.SetParameterValue((string)parameters[i], parameters[i + 1]);
            return condition.Expression.Evaluate(root, null);
        }

        /// <summary>
        /// With Price 10 and Count 4: Price*2-1 gives 19.0 as a double, while all-int formulas stay
        /// int. Count%3*2 is 4%3=1, then 1*2=2. The ternary returns Price, which is 10.0.
        /// </summary>
        [Theory]
        [InlineData("Price*2-1", 19.0)]        // * before -, and a digit followed by '-'
        [InlineData("1+2*3", 7)]
        [InlineData("(1+2)*3", 9)]
        [InlineData("10-4-3", 3)]              // left to right
        [InlineData("-Count+1", -3)]           // unary minus binds tighter than +
        [InlineData("Count%3*2", 2)]
        [InlineData("Count > 3 ? Price : 0", 10.0)]
        public void Arithmetic_FollowsPrecedence(string formula, object expected)
        {
            Assert.Equal(expected, Eval(formula, Bolt));
        }

        [Fact]
        public void UInt16Product_DoesNotOverflow()
        {
            // 65535*65535 = 4294836225, which is above the int maximum of 2147483647 but fits in a
            // uint. So the product of two ushorts must widen to uint rather than wrap.
            Assert.Equal(4294836225u, Eval("@a * @b", null, "a", (ushort)65535, "b", (ushort)65535));
        }

        /// <summary>
        /// With limit 9.5: 10 &gt; 9.5 and Count = 4 gives true. In the second case both sides are
        /// false. A single &amp; also combines booleans. Guids compare for equality and also for
        /// order. The like case is true against " bolt ", so the match ignores case and % spans the
        /// spaces.
        /// </summary>
        [Theory]
        [InlineData("Price > @limit && Count = 4", true)]
        [InlineData("Price < @limit || Count != 4", false)]
        [InlineData("Price <= 10 & !(Count >= 5)", true)]
        [InlineData("Uuid = @id", true)]
        [InlineData("Uuid != @id", false)]
        [InlineData("Uuid != @other && Uuid > @other", true)]
        [InlineData("Name like \"%OL%\"", true)]
        public void Comparisons_CombineWithAndOr(string formula, bool expected)
        {
            Assert.Equal(expected, Eval(formula, Bolt,
                "limit", 9.5, "id", Bolt.Uuid, "other", new Guid("00000000-0000-0000-0000-000000000001")));
        }

        /// <summary>
        /// Functions can be called either way, as upper(x) or as x.upper(). The indexer on a string
        /// yields a char, which is why the expected value is 'o'. The + operator concatenates
        /// strings, and avg of two ints gives a double.
        /// </summary>
        [Theory]
        [InlineData("upper(trim(Name))", "BOLT")]
        [InlineData("Name.trim().upper()", "BOLT")]
        [InlineData("replace(trim(Name), \"o\", \"0\")", "b0lt")]
        [InlineData("trim(Name)[1]", 'o')]
        [InlineData("trim(Name) + \"s\"", "bolts")]
        [InlineData("avg(1, 2)", 1.5)]
        public void Functions_Evaluate(string formula, object expected)
        {
            Assert.Equal(expected, Eval(formula, Bolt));
        }

        [Fact]
        public void RoundingFunctions_ReportATypeTheirResultHas()
        {
            // Price / 4 is 2.5. The type that GetResultType reports for a Part root must accept
            // the value actually produced, whichever rounding function is used.
            foreach (string formula in new[] { "round(Price / 4)", "floor(Price / 4)", "ceil(Price / 4)" })
                Assert.IsAssignableFrom(Expression.Parse(formula).GetResultType(typeof(Part)), Eval(formula, Bolt));
        }

        /// <summary>
        /// Dates sit between # and time spans between ^. Dates accept either dot or dash
        /// separators. Subtracting a plain number removes that many days, and subtracting two dates
        /// gives a TimeSpan.
        /// </summary>
        public static TheoryData<string, object> DateCases = new TheoryData<string, object>
        {
            { "#2020.03.15 14:30#", new DateTime(2020, 3, 15, 14, 30, 0) },
            { "^2:30^", new TimeSpan(2, 30, 0) },
            { "#2020-03-15# + ^2:30^", new DateTime(2020, 3, 15, 2, 30, 0) },
            { "#2020.03.15# - 1", new DateTime(2020, 3, 14) },
            { "#2020.03.16# - #2020.03.15#", TimeSpan.FromDays(1) },
            { "^1:00^ + ^0:30^ > ^1:20^", true },
            { "#yesterday# < #today#", true },
            { "datetime(2024, 2, 29)", new DateTime(2024, 2, 29) },   // a leap day stays
        };

        [Theory]
        [MemberData(nameof(DateCases))]
        public void DateAndTimeSpanLiterals_Evaluate(string formula, object expected)
        {
            Assert.Equal(expected, Eval(formula, null));
        }

        /// <summary>
        /// Price 10, 2 and 5 against min 5.0: the nut is dropped and the screw stays, because the
        /// test is &gt;=.
        /// </summary>
        [Fact]
        public void Condition_FiltersAList()
        {
            var parts = new ArrayList
            {
                new Part { Name = "bolt", Price = 10 },
                new Part { Name = "nut", Price = 2 },
                new Part { Name = "screw", Price = 5 },
            };
            var condition = new Condition(Expression.Parse("Price >= @min"));
            condition.SetParameterValue("min", 5.0);

            // The copy is taken before the in-place filter. It therefore sees all three parts and
            // shows that the typed overload leaves the source untouched.
            var copy = condition.Filter(parts, typeof(ArrayList));
            condition.Filter(parts);

            Assert.Equal(new[] { "bolt", "screw" }, parts.Cast<Part>().Select(p => p.Name));
            Assert.Equal(parts.Cast<Part>(), copy.Cast<Part>());
        }

        /// <summary>
        /// Printing without the extra flag must give text that parses to an equal tree and prints
        /// identically again. The cases cover precedence, time spans longer than a day, this with
        /// an indexer, and the tilde operators next to null.
        /// </summary>
        [Theory]
        [InlineData("Price*2-1 > @limit && Name like \"b%\" || !(Count = 3)")]
        [InlineData("#2020.03.15 14:30# + ^26:30:15^")]
        [InlineData("Count > 3 ? upper(Name) : this.Name[0]")]
        [InlineData("-Price ~& 3 ~| 4 ~^ 1 != null")]
        public void ToString_PrintsTextThatParsesBackToTheSameTree(string formula)
        {
            Expression parsed = Expression.Parse(formula);
            string printed = parsed.ToString(false);
            Expression reparsed = Expression.Parse(printed);

            Assert.True(parsed.Equals(reparsed), printed);
            Assert.Equal(printed, reparsed.ToString(false));
        }

        [Fact]
        public void ParseFromUTF64_ParsesTheDecodedText()
        {
            // The input is Base64 of UTF-8 text with a non-Latin identifier. The printed form puts
            // a binary operation in parentheses with spaces around the operator.
            string encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes("Цена * 2"));

            Expression expression = Expression.ParseFromUTF64(encoded);

            Assert.Equal("(Цена * 2)", expression.ToString(false));
        }

        /// <summary>
        /// Each syntax error surfaces as ParseException, with the message containing the formula.
        /// Text that ends early is reported through ParserEofException; a wrong token is reported
        /// through ParserException.
        /// </summary>
        [Theory]
        [InlineData("Price *", typeof(ParserEofException))]
        [InlineData("(Price", typeof(ParserEofException))]
        [InlineData("Price )", typeof(ParserException))]
        [InlineData("upper(Name,)", typeof(ParserException))]
        [InlineData("@ 1", typeof(ParserException))]
        [InlineData("Count > 3 ? 1", typeof(ParserEofException))]
        public void SyntaxError_IsReportedAsParseException(string formula, Type cause)
        {
            var ex = Assert.Throws<ParseException>(() => Expression.Parse(formula));

            Assert.IsType(cause, ex.InnerException);
            Assert.Contains(formula, ex.Message);
        }

        /// <summary>
        /// A null member equals null, and null sorts before any string. Arithmetic on null yields
        /// null rather than throwing.
        /// </summary>
        [Theory]
        [InlineData("Note = null", true)]
        [InlineData("Note != null", false)]
        [InlineData("Name != null", true)]
        [InlineData("Name > null", true)]              // null orders before any value
        [InlineData("Note < Name", true)]
        [InlineData("Note + 1", null)]
        public void NullComparisons(string formula, object expected)
        {
            Assert.Equal(expected, Eval(formula, Bolt));
        }

        /// <summary>
        /// Only "open" passes every clause. "done" has ReferenceOut set, "other item" has a
        /// different id, and "other type" has a different type string.
        /// </summary>
        [Fact]
        public void AwaitingSupplyCondition_SelectsOpenSequencesOfTheItem()
        {
            // EntityDomainTriceps.10.cs:135
            var item = Guid.NewGuid();
            var list = new ArrayList
            {
                new Sequence { Label = "open", ReferenceIn = item, ReferenceInType = "ProductOrderSupplierChangeItem" },
                new Sequence { Label = "done", ReferenceIn = item, ReferenceInType = "ProductOrderSupplierChangeItem", ReferenceOut = Guid.NewGuid() },
                new Sequence { Label = "other item", ReferenceIn = Guid.NewGuid(), ReferenceInType = "ProductOrderSupplierChangeItem" },
                new Sequence { Label = "other type", ReferenceIn = item, ReferenceInType = "ProductOrderClientChangeItem" },
            };
            var condition = new Condition(Expression.Parse("ReferenceIn = @item && ReferenceInType = \"ProductOrderSupplierChangeItem\" && ReferenceOut=null"));
            condition.SetParameterValue("item", item);

            condition.Filter(list);

            Assert.Equal(new[] { "open" }, list.Cast<Sequence>().Select(s => s.Label));
        }

        /// <summary>
        /// Order 7 entries pass when ReferenceOut is null, when they succeeded into a type other
        /// than the restricted one, or when they failed. "success to supplier" hits the restricted
        /// type, "started" has an out reference but neither status, and "other order" is order 8.
        /// Both = and == are accepted.
        /// </summary>
        [Fact]
        public void OpenSequenceCondition_SelectsOpenSuccessfulAndFailedSequencesOfTheOrder()
        {
            // EntityDomainTriceps.10.cs:268
            Func<string, int, Guid?, string, ProductOrderStatusType, Sequence> seq = (label, order, outRef, outType, status) =>
                new Sequence { Label = label, ProductOrderItem = new ProductOrderItem { ProductOrder = order }, ReferenceOut = outRef, ReferenceOutType = outType, Status = new Status { Type = status } };
            var list = new ArrayList
            {
                seq("not continued", 7, null, null, ProductOrderStatusType.Start),
                seq("success to client", 7, Guid.NewGuid(), "ProductOrderClientChangeItem", ProductOrderStatusType.Success),
                seq("success to supplier", 7, Guid.NewGuid(), "ProductOrderSupplierChangeItem", ProductOrderStatusType.Success),
                seq("failure", 7, Guid.NewGuid(), "ProductOrderSupplierChangeItem", ProductOrderStatusType.Failure),
                seq("started", 7, Guid.NewGuid(), "ProductOrderClientChangeItem", ProductOrderStatusType.Start),
                seq("other order", 8, null, null, ProductOrderStatusType.Start),
            };
            var condition = new Condition(Expression.Parse("ProductOrderItem.ProductOrder = @ProductOrder && (ReferenceOut==null || (Status.Type=@SuccessType && ReferenceOutType != @RestrictedOutType ) || Status.Type=@FailureType)"));
            condition.SetParameterValue("ProductOrder", 7);
            condition.SetParameterValue("SuccessType", ProductOrderStatusType.Success);
            condition.SetParameterValue("FailureType", ProductOrderStatusType.Failure);
            condition.SetParameterValue("RestrictedOutType", "ProductOrderSupplierChangeItem");

            condition.Filter(list);

            Assert.Equal(new[] { "not continued", "success to client", "failure" }, list.Cast<Sequence>().Select(s => s.Label));
        }

        /// <summary>
        /// The formula keeps its newlines and tabs, so whitespace inside it must parse. "cancelled"
        /// is none of the five allowed states, and each "other" entry breaks one of the product,
        /// site or warehouse clauses.
        /// </summary>
        [Fact]
        public void QuantityInUseCondition_SelectsTheProductInOpenAssignmentsOfTheSiteAndWarehouse()
        {
            // AssignmentProductItem.cs:525, with its line breaks and indentation
            Func<string, int, int, int, string, AssignmentProductItem> api = (label, product, site, warehouse, state) =>
                new AssignmentProductItem { Label = label, Product = product, Assignment = new Assignment { Site = site, Warehouse = warehouse, State = state } };
            var list = new ArrayList
            {
                api("scheduled", 5, 1, 2, "scheduled"),
                api("paid", 5, 1, 2, "paid"),
                api("cancelled", 5, 1, 2, "cancelled"),
                api("other product", 6, 1, 2, "scheduled"),
                api("other site", 5, 3, 2, "scheduled"),
                api("other warehouse", 5, 1, 4, "scheduled"),
            };
            var condition = new Condition(Expression.Parse(@"Product = @Product 
																&& Assignment.Site = @Site
																&& Assignment.Warehouse = @Warehouse
																&& (Assignment.State = @Scheduled 
																		|| Assignment.State = @Processing
																		|| Assignment.State = @Completed
																		|| Assignment.State = @Invoiced
																		|| Assignment.State = @Paid
																		)"));
            condition.SetParameterValue("Product", 5);
            condition.SetParameterValue("Warehouse", 2);
            condition.SetParameterValue("Site", 1);
            condition.SetParameterValue("Scheduled", "scheduled");
            condition.SetParameterValue("Processing", "processing");
            condition.SetParameterValue("Completed", "completed");
            condition.SetParameterValue("Invoiced", "invoiced");
            condition.SetParameterValue("Paid", "paid");

            condition.Filter(list);

            Assert.Equal(new[] { "scheduled", "paid" }, list.Cast<AssignmentProductItem>().Select(a => a.Label));
        }
    }
}
