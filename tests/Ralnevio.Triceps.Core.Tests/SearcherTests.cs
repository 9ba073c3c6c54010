/*
 * Tests phone normalization and relevance search over agents. PhoneNormalizer's static methods
 * reduce a contact value to digits, and an instance compares two values or prepares one for
 * dialing. RelevantSearchItemAlgorithm takes a normalizer and CostWeightSettings and scores
 * AgentItem wrappers against the query words. It returns FoundItem results ordered by relevance,
 * each carrying a total cost and per-word hit details. FoundWordDetailsAlgorithm prices a single
 * word hit from the same settings.
 */
using System.Collections.Generic;
using System.Linq;
using Ralnevio.Triceps.Core.Entities;
using Ralnevio.Triceps.Core.Searcher.Implementation;
using Ralnevio.Triceps.Core.Searcher.Models;
using Xunit;

namespace Ralnevio.Triceps.Core.Tests
{
    public class SearcherTests
    {
        /// <summary>
        /// The normalizer takes the contact type as a byte, hence the cast.
        /// </summary>
        private const byte Phone = (byte)ContactType.Phone;

        [Fact]
        public void PhoneNormalizerStripsSeparatorsAndTheTrunkDigit()
        {
            // Spaces, plus sign, parentheses and dashes are removed, giving the 11 digits
            // "79123456789", and the leading 7 is dropped. Dots are handled the same way, with a
            // leading 8.
            Assert.Equal("9123456789", PhoneNormalizer.GetNormalizedValue(Phone, " +7 (912) 345-67-89 "));
            Assert.Equal("9123456789", PhoneNormalizer.GetNormalizedValue(Phone, "8.912.345.67.89"));
            Assert.Equal("59123456789", PhoneNormalizer.NormalizePhoneNumber("5 912 345 67 89"));   // only 7 or 8 is dropped
            Assert.Equal("712345", PhoneNormalizer.NormalizePhoneNumber("71-23-45"));              // only from 11 digits
            // With true as the third argument, the seven digits "9123456" come back as a
            // space-separated list of the same digits under several fixed prefixes, exactly as
            // spelled out in the expected string.
            Assert.Equal("89123456 +79123456 +389123456 +3759123456 +9989123456",
                PhoneNormalizer.GetNormalizedValue(Phone, "912-34-56", true));
            // Other contact types are only trimmed.
            Assert.Equal("a-b@c.ru", PhoneNormalizer.GetNormalizedValue((byte)ContactType.Email, " a-b@c.ru ", true));

            var normalizer = new PhoneNormalizer();
            // CellPhone is compared like Phone: both values normalize to "9123456789".
            Assert.True(normalizer.IsNormalizedPhonesAreEqual((byte)ContactType.CellPhone, "8 (912) 345-67-89", "+79123456789"));
            Assert.False(normalizer.IsNormalizedPhonesAreEqual((byte)ContactType.Email, "123", "123"));
            // Neither value contains a digit, and such values are not treated as equal.
            Assert.False(normalizer.IsNormalizedPhonesAreEqual(Phone, "()", "-"));
            // Dialing form keeps the leading plus and every digit, without dropping the 7.
            Assert.Equal("+791234567", normalizer.NormalizeForDial("+7 (912) 345-67"));
        }

        /// <summary>
        /// Builds an agent wrapper; a phone, when given, becomes its only CellPhone contact, which
        /// is what lets number queries reach it.
        /// </summary>
        private static AgentItem AgentItem(string name, string comment = null, bool disabled = false, string phone = null)
        {
            var item = new AgentItem { Entity = new Agent(null) { Name = name, Comment = comment, IsDisabled = disabled } };
            if (phone != null)
                item.ContactItems = new List<ContactItem>
                {
                    new ContactItem { Entity = new Contact(null) { Type = ContactType.CellPhone, Value = phone } }
                };
            return item;
        }

        [Fact]
        public void AgentSearchRanksBetterMatchesFirstAndLeavesOutNonMatches()
        {
            var algorithm = new RelevantSearchItemAlgorithm(new PhoneNormalizer(), CostWeightSettings.CreateDefault());
            AgentItem atStart = AgentItem("Иванов Пётр");
            AgentItem inside = AgentItem("ООО Ромашка", "директор Иванов");
            AgentItem disabled = AgentItem("Иванов", disabled: true);
            AgentItem other = AgentItem("Сидоров", phone: "+7 (912) 345-67-89");
            var items = new[] { other, inside, disabled, atStart };

            // A hit at the start of a field beats one inside it; a disabled agent comes after every
            // enabled one, whatever its score.
            IList<FoundItem> found = algorithm.SearchAgentItems(items, "иванов");
            // The disabled agent has the highest cost of all yet comes last, so ordering is by
            // enabled state first and by cost descending within each group.
            Assert.Equal(new SearchItem[] { atStart, inside, disabled }, found.Select(t => t.Item));
            Assert.True(found[0].TotalFoundCost > found[1].TotalFoundCost);
            Assert.True(found[2].TotalFoundCost > found[0].TotalFoundCost);

            // Every query word must hit; е also matches ё.
            found = algorithm.SearchAgentItems(items, "иванов петр");
            // "петр" hits "Пётр" through the е/ё rule; the other agents lack a second word and
            // drop out.
            Assert.Equal(new SearchItem[] { atStart }, found.Select(t => t.Item));

            // Phone numbers match in any written form.
            found = algorithm.SearchAgentItems(items, "8-912-345");
            // The query's digits are normalized like stored phones, so only the one agent with a
            // phone contact is found, and the hit is reported under the contact field title.
            Assert.Equal(new SearchItem[] { other }, found.Select(t => t.Item));
            Assert.Equal("Контакт", found[0].FoundWordDetails[0].ItemWordTitle);

            // A blank query yields no results rather than every item.
            Assert.Empty(algorithm.SearchAgentItems(items, "  "));
        }

        [Fact]
        public void WithoutAllWordsRequiredAnItemKeepsTheBestHitOfEachWordItMatched()
        {
            CostWeightSettings settings = CostWeightSettings.CreateDefault();
            // With all words no longer required, a partial match still counts; taking one max hit
            // per word collapses the name hit and the comment hit of the same word into one
            // detail.
            settings.ShouldHitAllQueryWords = false;
            settings.ShouldTakeOneMaxHitForEachWord = true;
            var algorithm = new RelevantSearchItemAlgorithm(new PhoneNormalizer(), settings);
            AgentItem agent = AgentItem("Иванов Пётр", "директор Иванов");

            IList<FoundItem> found = algorithm.SearchAgentItems(new[] { agent }, "иванов сидоров");
            Assert.Same(agent, found.Single().Item);
            // Only query word 0 hit anything, so there is no detail for word 1.
            Assert.Equal(0, found[0].FoundWordDetails.Single().QueryWordNumber);
        }

        [Fact]
        public void WordCostAddsPlaceBeginAndFillPrizes()
        {
            CostWeightSettings settings = CostWeightSettings.CreateDefault();
            var first = new FoundWordDetail { QueryWordNumber = 0, IsWordBegins = true, WordFillFactor = 0.5 };
            var sixth = new FoundWordDetail { QueryWordNumber = 5, IsWordBegins = false, WordFillFactor = 1 };

            // With default settings, query word 0 earns a place prize of 10 and a begin prize of
            // 10, and fill factor 0.5 earns 4. Query word 5 earns the last place prize of 6,
            // nothing for beginning, and 8 for a full fill.
            Assert.Equal(10 + 10 + 4, FoundWordDetailsAlgorithm.CalculateFoundWordDetailCost(first, settings));
            Assert.Equal(6 + 8, FoundWordDetailsAlgorithm.CalculateFoundWordDetailCost(sixth, settings));   // places past 4 share the last prize
        }
    }
}
