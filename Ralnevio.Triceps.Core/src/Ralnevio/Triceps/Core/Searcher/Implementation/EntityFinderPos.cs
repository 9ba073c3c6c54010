/*
 * Searches products, agents and services through a search service, and matches products in memory
 * by search text, normalized OEM code and vendor. For a query search, the service call and a load
 * of every entity of the requested type run in parallel, and the found IDs are then mapped to the
 * loaded entities. A query that starts with the lowercase explain prefix is searched without it,
 * and the titles and word details of the results are copied to the clipboard. The other product
 * lookups scan the domain's full product list or an OEM-filtered one.
 */
using Ralnevio.Interfaces.TracerInterfaces;
using Ralnevio.Triceps.Core.Entities;
using Ralnevio.Triceps.Core.Searcher.Models;
using Ralnevio.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using System.Windows.Forms;

namespace Ralnevio.Triceps.Core.Searcher.Implementation
{
    public class EntityFinderPos : Operations.IEntityFinderPos
    {
        /// <summary>
        /// Compared in lowercase by a case-sensitive StartsWith, so only "explainsearch" at the
        /// start of a query matches.
        /// </summary>
        private const string ExplainSearchText = "ExplainSearch";
        private readonly EntityDomainTriceps _entityDomain;
        private readonly Operations.ISearchElementsService _searchElements;
        private readonly ITracerService _tracer;

        public EntityFinderPos(EntityDomainTriceps entityDomain, Operations.ISearchElementsService searchElements,
            ITracerService tracer)
        {
            _entityDomain = entityDomain ?? throw new ArgumentNullException(nameof(entityDomain));
            _searchElements = searchElements ?? throw new ArgumentNullException(nameof(searchElements));
            _tracer = tracer ?? throw new ArgumentNullException(nameof(tracer));
        }

        private List<T> SearchItems<T>(string query, Func<string, List<FoundItem>> searchFunc)
            where T : Jacar.Entity.IEntity
        {
            // Blank or whitespace queries return an empty list without logging or calling the
            // service.
            if (string.IsNullOrWhiteSpace(query))
                return new List<T>();

            var sw = DateTime.Now;
            ToLog($"SearchItems: query = {query}; Type = {typeof(T).Name}");
            List<FoundItem> foundItems = null;
            Dictionary<int, T> entitiesMap = null;
            // Each task writes a captured local, and WaitAll must finish before either is read; an
            // exception in either task, including two entities with the same ID in ToDictionary,
            // surfaces as an AggregateException.
            var tasks = new List<Task>
            {
                Task.Run(() => foundItems = SearchWithExplainIfNeed(query, searchFunc)),
                Task.Run(() =>
                    entitiesMap =
                        _entityDomain.List(typeof(T))
                            .OfType<T>()
                            .ToDictionary(p => p.ID.Value, p => p))
            };
            Task.WaitAll(tasks.ToArray());
            // Results keep the service's order; found IDs with no loaded entity are dropped, and
            // an ID found twice appears twice.
            var foundProducts = foundItems.Where(t => entitiesMap.ContainsKey(t.Item.Id)).Select(t => entitiesMap[t.Item.Id]).ToList();

            ToLog($"SearchItems: found {foundProducts.Count} items of type {typeof(T).Name} ({(DateTime.Now - sw).TotalMilliseconds} ms)");
            return foundProducts;
        }

        /// <summary>
        /// The flag is inverted, so showAllProducts = true passes false as the service's second
        /// argument.
        /// </summary>
        public List<Product> SearchProducts(string query, bool showAllProducts) =>
            SearchItems<Product>(query, q => _searchElements.SearchProducts(q, !showAllProducts).ToList());

        public List<Agent> SearchAgents(string query) =>
            SearchItems<Agent>(query, q => _searchElements.SearchAgents(q).ToList());

        public List<Service> SearchServices(string query) =>
            SearchItems<Service>(query, q => _searchElements.SearchServices(q, true).ToList());

        private List<FoundItem> SearchWithExplainIfNeed(string query, Func<string, List<FoundItem>> searchFunc)
        {
            var q = query;
            var explainSearch = false;
            // Example: "explainsearch brake pad" removes the 13-character prefix and then leading
            // spaces, so the service searches "brake pad".
            if (!string.IsNullOrEmpty(query) && query.StartsWith(ExplainSearchText.ToLower()))
            {
                q = query.Substring(ExplainSearchText.Length).TrimStart();
                explainSearch = true;
            }

            var foundItems = searchFunc.Invoke(q);
            if (explainSearch)
            {
                // Runs inside the search task, so a clipboard failure rethrown by CopyToClipboard
                // ends up in WaitAll.
                CopyToClipboard(q, ExplainSearchByFoundList(foundItems));
            }

            return foundItems;
        }

        public ProductCollection GetProductsByName(string name)
        {
            var result = new ProductCollection();
            // Every listed item is cast to Product by the foreach; a non-Product item would throw
            // InvalidCastException.
            foreach (Product p in _entityDomain.List(typeof(Product)))
            {
                if (FilterProduct(p, name))
                {
                    result.Add(p);
                }
            }

            return result;
        }

        public Product[] FindProducts(string oem)
        {
            System.Collections.ArrayList result = new System.Collections.ArrayList();
            string normOEM = Utils.OemUtils.NormalizeOem(oem);
            foreach (Product p in _entityDomain.List(typeof(Product)))
            {
                if (Utils.OemUtils.NormalizeOem(p.OEM) == normOEM)
                {
                    result.Add(p);
                }
            }

            // Returns an empty array when nothing matches, otherwise the matches in list order.
            return result.Count == 0 ? new Product[0] : (Product[])result.ToArray(typeof(Product));
        }

        public Product FindProductByNamePart(string search)
        {
            // The domain's own lookup wins when it finds anything; its first product is returned.
            ProductCollection products = _entityDomain.GetProduct(search);
            Product result = null;
            if (products.Count > 0)
            {
                result = products[0];
            }

            // Fallback over products that pass FilterProduct: the first match is taken, an active
            // match replaces an inactive one, and a second active match makes the result
            // ambiguous, so it returns null. Example: inactive A, then active B, then inactive C
            // returns B; inactive A and inactive C returns null; inactive A alone returns A.
            if (result is null)
            {
                bool inactiveDuplicateFound = false;
                foreach (Product p in _entityDomain.List(typeof(Product)))
                {
                    if (FilterProduct(p, search))
                    {
                        if (result is null || (!result.Active && p.Active))
                        {
                            result = p;
                        }
                        else if (!p.Active)
                        {
                            inactiveDuplicateFound = true;
                        }
                        else
                        {
                            result = null;
                            break;
                        }
                    }
                }

                // if all the products found seem inactive, do not return the result
                if (inactiveDuplicateFound && result is not null && !result.Active)
                {
                    result = null;
                }
            }

            return result;
        }

        public ProductCollection FindSimilarProducts(string oem, string vendorName, ProductCollection allProducts)
        {
            // Name is null, so only OEM matches can be produced.
            return FindSimilarProducts(oem: oem, name: null, vendorName: vendorName, allProducts: allProducts);
        }

        public ProductCollection FindSimilarProducts(string oem, string name, string vendorName, ProductCollection allProducts)
        {
            // A null collection is loaded here: all products when there is no OEM, otherwise only
            // products listed for the normalized OEM.
            if (allProducts is null)
                allProducts = string.IsNullOrEmpty(oem)
                    ? (ProductCollection)_entityDomain.List(typeof(Product))
                    : _entityDomain.ListProductsByOEM(Utils.OemUtils.NormalizeOem(oem));
            if (!string.IsNullOrEmpty(oem)) oem = Utils.OemUtils.NormalizeOem(oem);
            vendorName = vendorName is not null ? Utils.OemUtils.NormalizeOem(vendorName) : null;
            name = name is not null ? FormatUtils.RemoveSymbolsFromString(name) : null;
            var result = new ProductCollection();
            // With neither OEM nor name, nothing can match, even if a vendor is given.
            if (string.IsNullOrEmpty(oem) && string.IsNullOrEmpty(name))
                return result;

            foreach (Product p in allProducts)
            {
                if (p.IsDeleted) continue;
                // With a vendor name, the product's normalized vendor name must equal it; without
                // one, the last clause always holds after the earlier return, so every non-deleted
                // product is checked.
                if (
                    string.IsNullOrEmpty(vendorName) &&
                    (p.Vendor is null || p.Vendor is not null && string.IsNullOrEmpty(p.Vendor.Name))
                    ||
                    !string.IsNullOrEmpty(vendorName) &&
                    p.Vendor is not null &&
                    Utils.OemUtils.NormalizeOem(p.Vendor.Name) == vendorName
                    ||
                    string.IsNullOrEmpty(vendorName) && (!string.IsNullOrEmpty(oem) || !string.IsNullOrEmpty(name))
                )
                {
                    // A name match is tried first, and each product is added at most once.
                    if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(p.Name) &&
                        FormatUtils.RemoveSymbolsFromString(p.Name) == name)
                    {
                        result.Add(p);
                    }
                    else if (!string.IsNullOrEmpty(oem) && !string.IsNullOrEmpty(p.OEM) &&
                             Utils.OemUtils.NormalizeOem(p.OEM) == oem)
                    {
                        result.Add(p);
                    }
                }
            }

            return result;
        }

        public static bool FilterProduct(Jacar.Entity.IEntity item, string filter)
        {
            // A null filter or a null SearchText throws here; an empty filter yields no words, so
            // any Product matches.
            filter = filter.ToUpper();
            filter = filter.Replace("Ё", "Е");
            var p = item as Product;
            if (p == null)
                return false;

            string text = p.SearchText.Replace(",", ".").ToUpper().Replace("Ё", "Е");
            // Example: filter "brake, pad;5,1" becomes the words "BRAKE", "PAD" and "5.1", because
            // commas are turned into dots in both the filter and the text.
            string[] filterWords = filter.Replace(", ", " ").Replace(";", " ").Replace(",", ".")
                .Split(new[] {' ', '*', '\t'});
            // Despite the name, true means some word was found neither as typed nor in its
            // OEM-normalized form; the method returns its negation.
            var containsEachWord = false;
            foreach (string t in filterWords)
            {
                if (string.IsNullOrEmpty(t)) continue;
                if (text.Contains(t)) continue;
                // A word also matches when its OEM-normalized form appears in the text.
                if (text.Contains(Utils.OemUtils.NormalizeOem(t)))
                    continue;
                containsEachWord = true;
                break;
            }

            return !containsEachWord;
        }

        private string ExplainSearchByFoundList(List<FoundItem> foundItems)
        {
            var sb = new StringBuilder();
            foundItems.ForEach(f =>
            {
                // Each item's title on its own line, followed by its word details indented by four
                // spaces.
                sb.AppendLine(f.Title);
                f.FoundWordDetails.ForEach(d => sb.AppendLine($"    {d.Title}"));
            });
            return sb.ToString();
        }

        private void CopyToClipboard(string query, string text)
        {
            // An empty explanation, for example when nothing was found, copies nothing and writes
            // no trace.
            if (!string.IsNullOrEmpty(text))
            {
                Exception error = null;
                // The WinForms clipboard must be used from an STA thread, so a dedicated thread is
                // started and joined; the caller blocks until it ends and any error it caught is
                // rethrown here.
                var thread = new Thread(() =>
                {
                    try { Clipboard.SetText(text); }
                    catch (Exception ex) { error = ex; }
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                thread.Join();
                if (error != null)
                    throw error;
                _tracer.Trace(this, TracerEventKind.Success, $"ExplainSearch for query=\"{query}\" copied to Clipboard.");
            }
        }

        private void ToLog(string message)
        {
            _tracer.Trace(this, TracerEventKind.Info, message);
        }
    }
}
