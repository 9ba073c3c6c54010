/*
 * Tests whether one query term occurs in one field value of a search item and, on a match, appends
 * a FoundWordDetail to the list given to the constructor, which callers share across fields.
 * Before matching, the query is normalized by query type, and ё is folded to е unless the query
 * itself contains ё. CalculateFoundWordDetailCost then scores a recorded detail from the query
 * word's position, whether the match is at the start of the field, and how much of the field the
 * query fills.
 */
using System.Collections.Generic;
using System.Linq;
using Ralnevio.Triceps.Core.Searcher.Models;
using Ralnevio.Triceps.Core.Searcher.Operations;
using Ralnevio.Utils;

namespace Ralnevio.Triceps.Core.Searcher.Implementation
{
    public class FoundWordDetailsAlgorithm
    {
        private readonly List<FoundWordDetail> _list;
        private readonly SearchItem _item;
        private readonly CostWeightSettings _weightSettings;
        private readonly IPhoneNormalizer _phoneNormalizer;

        public FoundWordDetailsAlgorithm(List<FoundWordDetail> list, SearchItem item, CostWeightSettings weightSettings, IPhoneNormalizer phoneNormalizer)
        {
            _list = list;
            _item = item;
            _weightSettings = weightSettings;
            _phoneNormalizer = phoneNormalizer;
        }

        /// <summary>
        /// Uses the default query type and the constructor's item; the match result is discarded.
        /// </summary>
        public void CmpQuery(string fieldValueString, string fieldTitle, string queryString, int queryNumber)
        {
            CmpQuery(fieldValueString, fieldTitle, queryString, queryNumber, QueryType.Default, null);
        }

        public void CmpQuery(string fieldValueString, string fieldTitle, string queryString, int queryNumber, QueryType queryType)
        {
            CmpQuery(fieldValueString, fieldTitle, queryString, queryNumber, queryType, null);
        }

        /// <summary>
        /// Returns true only when a detail was added. Empty fields, queries that normalize to
        /// blank, short phone queries, misses and short mid-word hits all return false and add
        /// nothing.
        /// </summary>
        public bool CmpQuery(string fieldValueString, string fieldTitle, string queryString, int queryNumber, QueryType queryType, SearchItem specialSearchItem)
        {
            if (string.IsNullOrEmpty(fieldValueString)) return false;

            // Only the field value is lowercased; the query keeps its case, which the
            // case-insensitive IndexOf below makes harmless.
            var fieldValue = fieldValueString.ToLower();
            var query = queryString;

            switch (queryType)
            {
                case QueryType.Barcode:
                    query = OemUtils.NormalizeBarcode(queryString);
                    break;
                case QueryType.Oem:
                    query = OemUtils.NormalizeOem(queryString, false);
                    break;
                case QueryType.Phone:
                    query = _phoneNormalizer.GetNormalizedValue(2, queryString, false);
                    // Phone queries shorter than three characters after normalization are rejected
                    // before any matching.
                    if (query.Length < 3) return false;
                    break;
                case QueryType.RegisterNumber:
                    query = VehicleUtils.NormalizeRegisterNumber(queryString, false);
                    // Register numbers are normalized on both sides, replacing the lowercased
                    // field value.
                    fieldValue = VehicleUtils.NormalizeRegisterNumber(fieldValueString, false);
                    break;
            }

            if (string.IsNullOrWhiteSpace(query)) return false;

            // If the query contains ё it must match exactly; otherwise both sides fold ё to е, so
            // "елка" matches a field "ёлка".
            if (!query.Contains('ё') && !query.Contains('Ё'))
            {
                fieldValue = NormalizeE(fieldValue);
                query = NormalizeE(query);
            }

            // The index is measured on the trimmed field, so leading spaces do not stop a match
            // from counting as the start of the word.
            int queryWordIndex = fieldValue.Trim().IndexOf(query, System.StringComparison.InvariantCultureIgnoreCase);
            if (queryWordIndex == -1) return false;
            // A match not at the start must be at least MinCharCountForNotBegin long: with a
            // minimum of 3, "ан" in "иван" is rejected and "ван" is kept.
            if (queryWordIndex > 0 && query.Length < _weightSettings.MinCharCountForNotBegin) return false;

            var detail = new FoundWordDetail
                                    {
                                        Item = specialSearchItem ?? _item,
                                        ItemWordTitle = fieldTitle,
                                        ItemWord = fieldValueString,
                                        QueryWord = queryString,
                                        QueryWordNumber = queryNumber,
                                        IsWordBegins = (queryWordIndex == 0),
                                        WordFillFactor = CalcFillFactor(fieldValue, query)
                                    };
            _list.Add(detail);
            return true;
        }

        /// <summary>
        /// Example: a query word number of 5 is capped and uses WordPlacePrizes[3], a match at the
        /// start adds BeginWordPrize, and a fill factor of 0.5 adds half of FillFactorPrize.
        /// WordPlacePrizes needs at least four entries, and a negative word number throws.
        /// </summary>
        public static double CalculateFoundWordDetailCost(FoundWordDetail detail, CostWeightSettings weightSettings)
        {
            double cost = 0;
            cost += detail.QueryWordNumber > 3 ? weightSettings.WordPlacePrizes[3] : weightSettings.WordPlacePrizes[detail.QueryWordNumber];
            if (detail.IsWordBegins) cost += weightSettings.BeginWordPrize;
            cost += detail.WordFillFactor*weightSettings.FillFactorPrize;

            return cost;
        }
        
        private static string NormalizeE(string value)
        {
            return value.Replace('ё', 'е').Replace('Ё', 'Е');
        }
        
        private static double CalcFillFactor(string fieldValue, string query)
        {
            // Query length over the untrimmed, normalized field length: "ива" in "иванов" gives 3
            // / 6 = 0.5.
            return query.Length/(double) fieldValue.Length;
        }
    }
}
