/*
 * Ranks agents, products and services against a free-text query and also builds a lowercase
 * searchable text for agents and products. SearchItems splits the query on spaces and, for each
 * item, calls a per-type delegate once per query word. Each delegate appends FoundWordDetail
 * entries to one shared list through FoundWordDetailsAlgorithm.CmpQuery. The details are then
 * weighted, optionally filtered and summed into TotalFoundCost. The public Search methods then put
 * active or enabled items ahead of the rest.
 */
using Ralnevio.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ralnevio.Triceps.Core.Searcher.Models;
using Ralnevio.Triceps.Core.Searcher.Operations;

namespace Ralnevio.Triceps.Core.Searcher.Implementation
{
    public class RelevantSearchItemAlgorithm : ISearchItemsAlgorithm
    {
        /// <summary>
        /// Used both when building agent text and inside each FoundWordDetailsAlgorithm created by
        /// the per-type delegates.
        /// </summary>
        private readonly IPhoneNormalizer _phoneNormalizer;
        /// <summary>
        /// Passed into every SearchItems call, so the weighting and filtering flags apply to all
        /// three item kinds.
        /// </summary>
        private readonly CostWeightSettings _weightSettings;

        public RelevantSearchItemAlgorithm(IPhoneNormalizer phoneNormalizer, CostWeightSettings weightSettings)
        {
            _phoneNormalizer = phoneNormalizer ?? throw new ArgumentNullException(nameof(phoneNormalizer));

            _weightSettings = weightSettings ?? throw new ArgumentNullException(nameof(weightSettings));
        }

        /// <summary>
        /// SearchItems keeps each item as its own T, so the cast to AgentItem holds. Enabled agents
        /// come first, ordered by cost, then disabled agents ordered the same way; a disabled agent
        /// with cost 9 still follows an enabled one with cost 1.
        /// </summary>
        public IList<FoundItem> SearchAgentItems(IEnumerable<AgentItem> items, string query)
        {
            var list = SearchItems(items, query, _weightSettings, QueryWordDetailsForAgent);

            var result = list
                .Where(t => !((AgentItem)t.Item).IsDisabled)
                .OrderByDescending(t => t.TotalFoundCost)
                .ToList();
            result.AddRange(list.Where(t => ((AgentItem)t.Item).IsDisabled).OrderByDescending(t => t.TotalFoundCost));
            return result;
        }

        /// <summary>
        /// With isActiveOnly true, inactive products are dropped from the result. With false, they
        /// are kept but placed after all active ones, each group sorted by cost descending.
        /// </summary>
        public IList<FoundItem> SearchProductsItems(IEnumerable<ProductItem> items, string query, bool isActiveOnly)
        {
            var list = SearchItems(items, query, _weightSettings, QueryWordDetailsForProduct);
            if (isActiveOnly)
                return list
                    .Where(t => ((ProductItem)t.Item).Active)
                    .OrderByDescending(t => t.TotalFoundCost)
                    .ToList();
            else
            {
                var result = list
                .Where(t => ((ProductItem)t.Item).Active)
                .OrderByDescending(t => t.TotalFoundCost)
                .ToList();
                result.AddRange(list.Where(t => !((ProductItem)t.Item).Active).OrderByDescending(t => t.TotalFoundCost).ToList());
                return result;
            }
        }

        /// <summary>
        /// Services have no active or disabled split, so the order is by TotalFoundCost alone.
        /// </summary>
        public IList<FoundItem> SearchServicesItems(IEnumerable<ServiceItem> items, string query)
        {
            var list = SearchItems(items, query, _weightSettings, QueryWordDetailsForService);

            var result = list.OrderByDescending(t => t.TotalFoundCost).ToList();
            return result;
        }

        /// <summary>
        /// Puts each field on its own line; a null field adds only a line break. Each contact is
        /// added twice, once per normalizer flag, so both phone forms end up in the text.
        /// </summary>
        public string GetStringFromAgentItem(AgentItem agent)
        {
            var sb = new StringBuilder();

            sb.AppendLine(agent.Name);
            sb.AppendLine(agent.Barcode);
            sb.AppendLine(agent.Comment);
            sb.AppendLine(agent.Inn);
            sb.AppendLine(agent.LegalName);
            sb.AppendLine(agent.LastName);
            sb.AppendLine(agent.FirstName);
            sb.AppendLine(agent.MiddleName);
            sb.AppendLine(agent.Nickname);

            agent.ContactItems?.ForEach(c =>
            {
                sb.AppendLine(_phoneNormalizer.GetNormalizedValue(c.ContactType, c.Value, false));
                sb.AppendLine(_phoneNormalizer.GetNormalizedValue(c.ContactType, c.Value, true));
            });

            agent.VehicleItems?.ForEach(v =>
            {
                sb.AppendLine(v.VehicleVendor);
                sb.AppendLine(v.VehicleModel);
                sb.AppendLine(v.VIN);
                sb.AppendLine(v.FrameNumber);
                sb.AppendLine(v.EngineNumber);
                sb.AppendLine(VehicleUtils.NormalizeRegisterNumberTwoAlphabets(v.RegisterNumber));
            });

            agent.Barcodes?.ForEach(b =>
            {
                sb.AppendLine(b.NormalizedCode);
            });

            // Lowering is done once on the whole text, after all fields have been appended.
            return sb.ToString().ToLower();
        }

        public string GetStringFromProductItem(ProductItem product)
        {
            var sb = new StringBuilder();
            sb.AppendLine(product.Comment);
            sb.AppendLine(product.Description);
            sb.AppendLine(product.Name);
            var oem = OemUtils.NormalizeOem(product.OEM, false);
            sb.AppendLine(oem);
            // Adds a second OEM line with Latin and Cyrillic capital O turned into zero. It runs
            // before ToLower, so only uppercase letters are replaced.
            sb.AppendLine(oem.Replace("O", "0").Replace("О", "0"));
            sb.AppendLine(product.OriginalName);
            sb.AppendLine(product.Vendor);
            product.Barcodes?.ForEach(b =>
            {
                sb.AppendLine(b.NormalizedCode);
            });
            return sb.ToString().ToLower();
        }

        /// <summary>
        /// Returns an empty list for a null or whitespace query. The details list collects hits for
        /// one item at a time and is replaced after each item, whether the item is kept or skipped,
        /// so hits never carry over to the next item.
        /// </summary>
        private static IList<FoundItem> SearchItems<T>(IEnumerable<T> items, string query, CostWeightSettings weightSettings, Action<List<FoundWordDetail>, T, string, int, CostWeightSettings> queryAction) where T : SearchItem
        {
            var result = new List<FoundItem>();
            if (string.IsNullOrWhiteSpace(query)) return result;

            // Only spaces split words, and Trim then strips other edge whitespace. For example, "
            // ford  123 " gives ["ford", "123"] with indexes 0 and 1.
            var queryWords = query
                    .Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(t => t.Trim()).ToList();

            var details = new List<FoundWordDetail>();

            foreach (var item in items)
            {
                for (int i = 0; i < queryWords.Count; i++)
                {
                    // The word's index is passed as queryNumber. It lets later steps tell which
                    // query word a detail belongs to.
                    queryAction(details, item, queryWords[i], i, weightSettings);
                }

                if (details.Any())
                {
                    // Each detail's Weight is computed from the settings before any filtering,
                    // sorting or summing reads it.
                    details.ForEach(t => t.Weight = FoundWordDetailsAlgorithm.CalculateFoundWordDetailCost(t, weightSettings));

                    if (weightSettings.ShouldHitAllQueryWords)
                    {
                        // Counts the distinct query words hit by this item. With a three-word
                        // query, an item that hit only words 0 and 2 gives a length of 2 and is
                        // skipped.
                        var query_words = details.Select(t => t.QueryWordNumber).Distinct().OrderBy(t => t).ToArray();
                        if (query_words.Length != queryWords.Count)
                        {
                            // Resetting before continue matters here, because otherwise the
                            // skipped item's hits would be added to the next item.
                            details = new List<FoundWordDetail>();
                            continue;
                        }
                    }

                    // The cost sums every detail, so several fields matching the same word all add
                    // up. For example, weights 5 and 3 for one word give a cost of 8.
                    var foundItemCurrent = new FoundItem
                    {
                        Item = item,
                        FoundWordDetails = details.OrderByDescending(t => t.Weight).ToList(),
                        TotalFoundCost = details.Sum(t => t.Weight)
                    };

                    result.Add(foundItemCurrent);

                    details = new List<FoundWordDetail>();
                }
            }

            if (weightSettings.ShouldTakeOneMaxHitForEachWord)
            {
                foreach (var t in result)
                {
                    // Keeps at most one detail per query word, in query order, the one with the
                    // highest Weight; with query "ford 123" an item ends up with at most two details
                    // however many fields matched.
                    t.FoundWordDetails = TakeOneMaxHitForEachWord(queryWords, t.FoundWordDetails);
                    // The cost is recomputed from the kept details only. With 5 and 3 for word 0
                    // and 2 for word 1, the item keeps 5 and 2 and its cost drops to 7. The
                    // details are then in query-word order rather than weight order.
                    t.TotalFoundCost = t.FoundWordDetails.Sum(t2 => t2.Weight);
                }
            }

            // A final sort is needed because the step above can change costs after the items were
            // added.
            var result3 = result.OrderByDescending(t => t.TotalFoundCost).ToList();

            return result3;
        }

        /// <summary>
        /// OrderByDescending is stable, so when weights tie, the detail that came first in the
        /// incoming list wins.
        /// </summary>
        private static List<FoundWordDetail> TakeOneMaxHitForEachWord(List<string> queryWords, List<FoundWordDetail> details)
        {
            var result = new List<FoundWordDetail>();
            for (int i = 0; i < queryWords.Count; i++)
            {
                // A word with no detail is skipped, so an item that missed some words keeps only
                // the words it hit.
                var hits = details.Where(t => t.QueryWordNumber == i).ToList();
                if (hits.Count > 0)
                    result.Add(hits.OrderByDescending(t => t.Weight).First());
            }
            return result;
        }

        /// <summary>
        /// A new FoundWordDetailsAlgorithm is made for every word, but all of them write into the
        /// same list, so hits build up across words and fields for one item.
        /// </summary>
        private void QueryWordDetailsForAgent(List<FoundWordDetail> list, AgentItem item, string query, int queryNumber, CostWeightSettings weightSettings)
        {
            var help = new FoundWordDetailsAlgorithm(list, item, weightSettings, _phoneNormalizer);

            if (item.Barcodes != null)
            {
                foreach (var barcode in item.Barcodes)
                    help.CmpQuery(barcode.NormalizedCode, "Баркод", query, queryNumber, QueryType.Barcode);
            }

            help.CmpQuery(item.Name, "Наименование", query, queryNumber);
            help.CmpQuery(item.Comment, "Комментарий", query, queryNumber);

            help.CmpQuery(item.Inn, "ИНН", query, queryNumber);
            help.CmpQuery(item.LegalName, "Фирма", query, queryNumber);
            help.CmpQuery(item.LastName, "Фамилия", query, queryNumber);
            help.CmpQuery(item.FirstName, "Имя", query, queryNumber);
            help.CmpQuery(item.MiddleName, "Отчество", query, queryNumber);
            help.CmpQuery(item.Nickname, "Nickname", query, queryNumber);

            if (item.ContactItems != null)
            {
                foreach (var contactItem in item.ContactItems)
                {
                    // Both normalized forms of a contact are compared together, joined by a space,
                    // in a single CmpQuery call.
                    string old_phone = _phoneNormalizer.GetNormalizedValue(contactItem.ContactType, contactItem.Value, false);
                    string new_phone = _phoneNormalizer.GetNormalizedValue(contactItem.ContactType, contactItem.Value, true);
                    if (!help.CmpQuery(old_phone + " " + new_phone, "Контакт", query, queryNumber, QueryType.Phone, contactItem))
                    {
                        if (string.IsNullOrEmpty(query)) continue;
                        // Runs only when the direct comparison fails. The length guard leaves at
                        // least two characters after the leading digit is removed.
                        if (query.Length < 3) continue;

                        // Retries without a leading 8 or 7: "8912" is compared as "~912" against
                        // "~" plus the old phone form.
                        if (query[0] == '8' || query[0] == '7')
                            help.CmpQuery("~" + old_phone, "Контакт", "~" + query.Substring(1), queryNumber, QueryType.Phone, contactItem);
                    }
                }
            }

            if (item.VehicleItems != null)
            {
                foreach (var vehicleItem in item.VehicleItems)
                {
                    help.CmpQuery(vehicleItem.VehicleVendor, "Вендор", query, queryNumber, QueryType.Default, vehicleItem);
                    help.CmpQuery(vehicleItem.VehicleModel, "Модель", query, queryNumber, QueryType.Default, vehicleItem);
                    // The register number here uses NormalizeRegisterNumber with false, while
                    // GetStringFromAgentItem uses the two-alphabet form.
                    help.CmpQuery(VehicleUtils.NormalizeRegisterNumber(vehicleItem.RegisterNumber, false), "Знак", query, queryNumber, QueryType.RegisterNumber, vehicleItem);
                    help.CmpQuery(vehicleItem.VIN, "VIN", query, queryNumber, QueryType.Default, vehicleItem);
                    help.CmpQuery(vehicleItem.FrameNumber, "Номер кузова", query, queryNumber, QueryType.Default, vehicleItem);
                    help.CmpQuery(vehicleItem.EngineNumber, "Номер двигателя", query, queryNumber, QueryType.Default, vehicleItem);
                }
            }
        }

        /// <summary>
        /// The OEM is normalized the same way as in GetStringFromProductItem, but without the extra
        /// O-to-zero variant.
        /// </summary>
        private void QueryWordDetailsForProduct(List<FoundWordDetail> list, ProductItem item, string query, int queryNumber, CostWeightSettings weightSettings)
        {
            var help = new FoundWordDetailsAlgorithm(list, item, weightSettings, _phoneNormalizer);

            if (item.Barcodes != null)
            {
                foreach (var barcode in item.Barcodes)
                    help.CmpQuery(barcode.NormalizedCode, "Баркод", query, queryNumber, QueryType.Barcode);
            }

            help.CmpQuery(item.Name, "Наименование", query, queryNumber);
            help.CmpQuery(item.Vendor, "Призводитель", query, queryNumber);
            help.CmpQuery(OemUtils.NormalizeOem(item.OEM, false), "OEM", query, queryNumber, QueryType.Oem);
            help.CmpQuery(item.Comment, "Комментарий", query, queryNumber);
            help.CmpQuery(item.OriginalName, "OriginalName", query, queryNumber);
            help.CmpQuery(item.Description, "Описание", query, queryNumber);
        }

        /// <summary>
        /// Compares barcodes, name, comment, recommendations and specifications. Only barcodes use
        /// a non-default QueryType.
        /// </summary>
        private void QueryWordDetailsForService(List<FoundWordDetail> list, ServiceItem item, string query, int queryNumber, CostWeightSettings weightSettings)
        {
            var help = new FoundWordDetailsAlgorithm(list, item, weightSettings, _phoneNormalizer);
            if (item.Barcodes != null)
            {
                foreach (var barcode in item.Barcodes)
                    help.CmpQuery(barcode.NormalizedCode, "Баркод", query, queryNumber, QueryType.Barcode);
            }

            help.CmpQuery(item.Name, "Наименование", query, queryNumber);
            help.CmpQuery(item.Comment, "Comment", query, queryNumber);
            help.CmpQuery(item.Recomendations, "Recomendations", query, queryNumber);
            help.CmpQuery(item.Specifications, "Specifications", query, queryNumber);
        }
    }
}
