/*
 * Pins the behaviour of a set of static helpers by example: phone country detection and
 * normalisation, OEM and barcode text, vehicle plates, money rounding and price text, date and SQL
 * formatting, random codes, enum descriptions, EnumX equality, JSON parsing, and the plug-in
 * registry. Each group is independent, and most take their cases as InlineData rows. Checks whose
 * output depends on culture run inside CultureScope("ru-RU"), so the expected strings do not
 * change with the machine's settings. The plug-in test sets a tracer on PluginsHelper, which is
 * static, before registering an implementation type and reaching it through the interface.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Ralnevio.Interfaces.TracerInterfaces;
using Ralnevio.PluginInterfaces.KKM;
using Ralnevio.Utils;
using Ralnevio.Utils.Helpers;
using Ralnevio.Utils.PhoneUtils;
using Xunit;
using RoundType = Ralnevio.Utils.MoneyUtils.MoneyRoundType;
using CodeType = Ralnevio.Utils.RandomUtils.RandomCodeType;

namespace Foundation.Tests
{
    public class UtilsTests
    {
        // ---- Phones ----

        [Theory]
        [InlineData("+7 912 345-67-89", "Russian Federation", "RU")]
        [InlineData("+7 994 123 45 67", "Russian Federation", "RU")]   // a mobile code, not Azerbaijan's 994
        [InlineData("345-67-89", "Russian Federation", "RU")]          // a local number
        [InlineData("+7 701 123 45 67", "Kazakstan", "KAZ")]
        [InlineData("+380 44 123 4567", "Ukraine", "UKR")]
        [InlineData("+996 312 123456", "Kyrgyzstan", "KIR")]
        [InlineData("+994 12 345 67 89", "Azerbaijan", "AZE")]
        [InlineData("810998901234567", "Uzbekistan", "UZB")]   // "810" exit prefix dropped
        [InlineData("+998 90 123 45 67", "Uzbekistan", "UZB")]
        [InlineData("123456", "Armenia", "ARM")]               // any 6-digit number
        [InlineData("0123456", "-", "")]
        public void GetCountryByPhone_DetectsCountry(string phone, string name, string code)
        {
            // Each row checks both lookups on the same input; "0123456" matches no country and
            // gives "-" with an empty code.
            Assert.Equal(name, phone.GetCountryByPhone());
            Assert.Equal(code, phone.GetCountryCodeByPhone());
        }

        [Theory]
        [InlineData("+7 912 345-67-89", true, "9123456789")]
        [InlineData("+7 912 345-67-89", false, "+79123456789")]
        [InlineData("8 (912) 345-67-89", true, "9123456789")]  // trunk 8 -> 7
        [InlineData("+380 44 123 4567", true, "441234567")]    // Ukraine: 9 digits
        [InlineData("+996 312 123456", false, "+996312123456")] // CIS: 9 digits
        [InlineData("+372 123 4567", true, "1234567")]         // CIS: 7 digits
        public void ToCorrectPhone_NormalisesKnownCountry(string phone, bool cutPrefix, string expected)
        {
            // The flag chooses whether the country code stays: "+7 912 345-67-89" gives
            // "9123456789" with true and "+79123456789" with false.
            Assert.Equal(expected, ContactUtils.ToCorrectPhone(phone, cutPrefix));
        }

        [Theory]
        [InlineData("+7 912 345 67 8")]       // too short
        [InlineData("+380 44 123 45 678")]    // Ukraine takes 9 digits only
        [InlineData("+1 234 567 8901")]       // unknown prefix
        [InlineData(null)]
        public void ToCorrectPhone_ReturnsInputUnchangedWhenNotRecognised(string phone)
        {
            // This calls the overload without the flag; input that is not recognised, null
            // included, comes back as it was given.
            Assert.Equal(phone, ContactUtils.ToCorrectPhone(phone));
        }

        // ---- OEM / barcode ----

        [Fact]
        public void NormalizeOem_StripsSymbolsAndZeros_BarcodeKeepsZeros()
        {
            // Leading zeros, separators and the "&nbsp;" entity are dropped and letters
            // upper-cased: " 00ab-12.c/d#e'f_g&nbsp;h " becomes "AB12CDEFGH".
            Assert.Equal("AB12CDEFGH", OemUtils.NormalizeOem(" 00ab-12.c/d#e'f_g&nbsp;h ", true));
            // The barcode form drops the separators but keeps the leading zeros: "0046-0001 2"
            // becomes "004600012".
            Assert.Equal("004600012", OemUtils.NormalizeBarcode("0046-0001 2"));
        }

        [Theory]
        [InlineData("00AB-12", "ab 12", true)]
        [InlineData("ab1", "ab2", false)]
        [InlineData("", "", false)]
        public void IsEqualOem(string a, string b, bool expected)
        {
            // "00AB-12" and "ab 12" compare equal once zeros, case and separators are set aside;
            // two empty strings are expected to be unequal.
            Assert.Equal(expected, OemUtils.IsEqualOem(a, b));
        }

        // ---- Vehicle plates ----

        [Theory]
        [InlineData("a 123 bc-77", true, "A123BC77")]
        [InlineData("a 123 bc-77", false, "А123ВС77")]   // Cyrillic look-alikes
        [InlineData(null, false, "")]
        public void NormalizeRegisterNumber(string input, bool toEnglish, string expected)
        {
            // A null plate gives an empty string, not null.
            Assert.Equal(expected, VehicleUtils.NormalizeRegisterNumber(input, toEnglish));
        }

        [Fact]
        public void NormalizeRegisterNumberTwoAlphabets_GivesCyrillicThenLatin()
        {
            // The Cyrillic form comes first and the Latin form second, joined by one space; the
            // space inside the input plate is removed.
            Assert.Equal("А123ВС77 A123BC77", VehicleUtils.NormalizeRegisterNumberTwoAlphabets("А123ВС 77"));
        }

        // ---- Money ----

        [Theory]
        [InlineData(10.01, 0.1, RoundType.ToBigWay, 10.1)]
        [InlineData(10.09, 0.1, RoundType.ToSmallWay, 10.0)]
        [InlineData(123, 5, RoundType.Mathematical, 125)]
        [InlineData(12.341, 0, RoundType.ToBigWay, 12.35)]   // step below 0.01 becomes 0.01
        public void RoundMoney(double value, double step, RoundType type, double expected)
        {
            // The third argument of Equal compares the doubles to 9 decimal places: 10.01 up to a
            // step of 0.1 is 10.1, 123 to the nearest 5 is 125, and a step of 0 acts as 0.01, so
            // 12.341 rounded up is 12.35.
            Assert.Equal(expected, MoneyUtils.RoundMoney(value, step, type), 9);
        }

        [Theory]
        [InlineData("23.90 p.", "23,90")]
        [InlineData("30`000.23 рублей", "30000,23")]
        [InlineData("1&nbsp;234,5", "1234,5")]
        public void NormalizePrice_KeepsDigitsAndFirstSeparatorAsComma(string input, string expected)
        {
            // Currency words and thousands separators (the backtick, "&nbsp;") go, and the first .
            // or , becomes a comma: "30`000.23 рублей" gives "30000,23".
            Assert.Equal(expected, input.NormalizePrice());
        }

        // ---- Formatting, dates, SQL ----

        [Fact]
        public void FormatDateTimeDefault()
        {
            // Day, month, year, hours and minutes are written in that order, and the seconds are
            // left out.
            using (new CultureScope("ru-RU"))
                Assert.Equal("05.03.2024 07:08", FormatUtils.FormatDateTimeDefault(new DateTime(2024, 3, 5, 7, 8, 9)));
        }

        [Theory]
        [InlineData(true, "a,b. cde [x]")]
        [InlineData(false, "a,b.cde[x]")]
        public void FormatUtils_RemoveSymbolsFromString(bool ignoreWhitespaces, string expected)
        {
            // With true, the double space shrinks to one and "!" and "-" go, while commas, dots
            // and brackets stay; with false the spaces go as well.
            Assert.Equal(expected, FormatUtils.RemoveSymbolsFromString("a,b.  c!d-e [x]", ignoreWhitespaces));
        }

        [Fact]
        public void DateTimeToSQL_WritesStyle21Literal()
        {
            using (new CultureScope("ru-RU"))
            {
                // The literal follows SQL Server's style 21 with the milliseconds written as three
                // digits, 12 as ".012".
                Assert.Equal("CONVERT(datetime, '2024-03-05 07:08:09.012', 21)", SqlUtils.DateTimeToSQL(new DateTime(2024, 3, 5, 7, 8, 9, 12)));
                // DateTime.MinValue is not written as year one but as the earliest value in the
                // expected literal, which SQL datetime can hold.
                Assert.Equal("CONVERT(datetime, '1900-01-01 00:00:00.000', 21)", SqlUtils.DateTimeToSQL(DateTime.MinValue));
            }
        }

        [Fact]
        public void DateTimeUtils_Max()
        {
            DateTime early = new DateTime(2020, 1, 1), late = new DateTime(2021, 1, 1);
            // The later value comes back whatever the order of the arguments.
            Assert.Equal(late, DateTimeUtils.Max(early, late));
            Assert.Equal(late, DateTimeUtils.Max(late, early));
        }

        [Theory]
        [InlineData(CodeType.Digits, "^[0-9]{40}$")]
        [InlineData(CodeType.UpperLetters, "^[A-Z]{40}$")]
        [InlineData(CodeType.LowerLetters, "^[a-z]{40}$")]
        [InlineData(CodeType.Letters, "^[A-Za-z]{40}$")]
        [InlineData(CodeType.Mix, "^[0-9A-Za-z]{40}$")]
        public void GenerateRandomCode_LengthAndCharset(CodeType type, string pattern)
        {
            // The anchored patterns require exactly 40 characters, all from the set of the chosen
            // type.
            Assert.Matches(pattern, RandomUtils.GenerateRandomCode(40, type));
        }

        // ---- Enums ----

        public enum Colour { [Description("Красный")] Red = 1, Green = 2 }

        [Fact]
        public void EnumDescription_FallsBackToName()
        {
            // Description returns the Description attribute's text and falls back to the member
            // name when there is none.
            Assert.Equal("Красный", EnumUtils.Description(Colour.Red));
            Assert.Equal("Green", EnumUtils.Description(Colour.Green));
        }

        [Fact]
        public void EnumCommonDescription_FindsByValue()
        {
            Assert.Equal("Красный", EnumUtils.CommonDescription(Colour.Red));
            // CommonDescription gives an empty string for a member without the attribute, where
            // Description gives the name.
            Assert.Equal("", EnumUtils.CommonDescription(Colour.Green));
        }

        [Fact]
        public void EnumX_ComparesWithNullOnEitherSide()
        {
            EnumX<Colour> none = null, red = new EnumX<Colour>(Colour.Red);
            // none is a null reference, so these comparisons use the operators with a null left
            // operand.
            Assert.True(none == null);
            Assert.False(none != null);
            Assert.False(none == red);
            Assert.True(none != red);
            Assert.False(red == none);
            // Two separate instances holding the same value compare equal, so == goes by value,
            // not by reference.
            Assert.True(red == new EnumX<Colour>(Colour.Red));
        }

        // ---- JSON ----

        [Fact]
        public void ParseJson_ReadsNestedObjectsAndArrays()
        {
            var d = JsonUtils.ParseJson("{\"a\":\"x\",\"b\":{\"c\":1},\"d\":[{\"e\":\"f\"},{\"g\":2}]}");
            Assert.Equal("x", d["a"]);
            // Numbers come back as strings ("1"), nested objects as dictionaries, and arrays of
            // objects as lists of dictionaries.
            Assert.Equal("1", ((Dictionary<string, object>)d["b"])["c"]);
            var arr = (List<Dictionary<string, object>>)d["d"];
            Assert.Equal(2, arr.Count);
            Assert.Equal("f", arr[0]["e"]);
            // Text that is not JSON gives an empty dictionary rather than an exception.
            Assert.Empty(JsonUtils.ParseJson("not json"));
        }

        // ---- Safe ----

        [Fact]
        public void SafeA_RoutesExceptionToHandler()
        {
            Exception caught = null;
            Safe.A(() => throw new InvalidOperationException("boom"), e => caught = e);
            Assert.Equal("boom", caught.Message);
        }

        [Fact]
        public void SafeF_PassesResultOrRoutesException()
        {
            int got = 0; Exception caught = null;
            Safe.F(() => 42, v => got = v, e => caught = e);
            Assert.Equal(42, got);
            Assert.Null(caught);

            Safe.F<int>(() => throw new InvalidOperationException("boom"), v => got = -1, e => caught = e);
            Assert.Equal(42, got);
            Assert.Equal("boom", caught.Message);
        }

        // ---- Plug-ins (implementations in the application's own assemblies) ----

        public class ChequeUtilsStub : IChequeUtils
        {
            /// <summary>
            /// Empty members; the test uses only Coefficient.
            /// </summary>
            public void PrepareItemsAndBonuses(IChequeItemsCollection chequeItems, ref double bonuses) { }
            public void PrepareItemsFinally(IChequeItemsCollection chequeItems) { }
            public double Coefficient { get; set; }
        }

        /// <summary>
        /// A tracer that ignores every message and never raises its events.
        /// </summary>
        private class NullTracer : ITracerService
        {
            public void Trace(object sender, string message) { }
            public void Trace(object sender, TracerEventKind kind, string message) { }
            public void Trace(object sender, TracerEventKind kind, string message, object tag) { }
#pragma warning disable 67
            public event TracerEventHandler InfoEvent, WarningEvent, ErrorEvent, JournalEvent, UserEvent, TrackingEvent, NotifyEvent;
#pragma warning restore 67
        }

        [Fact]
        public void PluginsHelper_RegistersSelectsAndInvokesDefaultImplementation()
        {
            // The test host has no entry assembly / Plugins folder; that failure is traced, so a tracer is needed.
            PluginsHelper.Tracer = new NullTracer();
            PluginsHelper.FindAvailableInstancesForTypes(typeof(ChequeUtilsStub));

            // Single requires exactly one registration of this type under IChequeUtils.
            var info = PluginsHelper.AvailableInterfaces[typeof(IChequeUtils)].Single(p => p.Type == typeof(ChequeUtilsStub));
            Assert.True(info.IsDefault);
            Assert.IsType<ChequeUtilsStub>(PluginsHelper.SelectInstance(info));
            // The property is set and read by interface and name; reading it back through
            // GetInstance shows both calls reach the same instance.
            PluginsHelper.SetProperty<IChequeUtils>("Coefficient", 2.5);
            Assert.Equal(2.5, PluginsHelper.GetProperty<IChequeUtils>("Coefficient"));
            Assert.Equal(2.5, PluginsHelper.GetInstance<IChequeUtils>().Coefficient);
        }
    }
}
