/*
 * Contract for agent, product and service searches returning FoundItem lists, with optional
 * cancellation, active-only limits and an agent filter; UpdateContainers refreshes the searched
 * data and can make the next search wait for that.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Ralnevio.Triceps.Core.Searcher.Models;

namespace Ralnevio.Triceps.Core.Searcher.Operations
{
    public interface ISearchElementsService
    {
        bool MakeTranslatedQueryIfNoItemsFound { get; set; }
        IList<FoundItem> SearchAgents(string query);
        IList<FoundItem> SearchAgents(string query, bool getAllOnEmptyQuery, Func<AgentItem, bool> filterItemFunc, CancellationToken? token = null);
        IList<FoundItem> SearchProducts(string query, bool activeOnly, CancellationToken? token = null);
        IList<FoundItem> SearchServices(string query, bool activeOnly, CancellationToken? token = null);
        void UpdateContainers(bool waitForContainersUpdatedAtNextSearch);
    }
}
