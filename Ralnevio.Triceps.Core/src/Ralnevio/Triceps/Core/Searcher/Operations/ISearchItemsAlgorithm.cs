/*
 * Contract for the matching step itself: it filters given agent, product or service items by a
 * query and renders product and agent items as strings.
 */
using System.Collections.Generic;
using Ralnevio.Triceps.Core.Searcher.Models;

namespace Ralnevio.Triceps.Core.Searcher.Operations
{
    public interface ISearchItemsAlgorithm
    {
        IList<FoundItem> SearchAgentItems(IEnumerable<AgentItem> items, string query);
        IList<FoundItem> SearchProductsItems(IEnumerable<ProductItem> items, string query, bool isActiveOnly);
        IList<FoundItem> SearchServicesItems(IEnumerable<ServiceItem> items, string query);
        string GetStringFromProductItem(ProductItem product);
        string GetStringFromAgentItem(AgentItem agent);
    }
}
