/*
 * Keeps in-memory maps of agents, products and services, with their contacts, vehicles and
 * barcodes attached, and answers text searches over them. The constructor starts a background load
 * through UpdateContainers. Every search blocks in WaitForInitialize until a load has completed,
 * then runs inside QueryWithUpdate under the shared reader lock. QueryWithUpdate also starts a
 * background reload once LastUpdateTime is older than UpdateLag. Loads fill the maps and then the
 * per-item search strings under the writer lock. Agent and product searches narrow candidates by
 * substring over those strings, then rank them with the search algorithm, optionally repeating
 * with a translated query.
 */
using Ralnevio.Common;
using Ralnevio.Interfaces.TracerInterfaces;
using Ralnevio.Jacar.Entity;
using Ralnevio.Triceps.Core.Entities;
using Ralnevio.Triceps.Core.Searcher.Models;
using Ralnevio.Triceps.Core.Searcher.Operations;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using ServiceItem = Ralnevio.Triceps.Core.Searcher.Models.ServiceItem;
using Ralnevio.Utils;
using Ralnevio.Common.ExtensionMethods;
using Ralnevio.Utils.Helpers;
using System.Runtime.CompilerServices;

namespace Ralnevio.Triceps.Core.Searcher.Implementation
{
	public class SearchElementsService : ISearchElementsService
	{
		/// <summary>
		/// Guards every map and string dictionary: searches hold reader locks and loads hold writer
		/// locks. ReaderWriterLock lets the same thread take a reader lock again, so search
		/// functions run inside QueryWithUpdate can call LockedReadOperation themselves.
		/// </summary>
		private readonly ReaderWriterLock _rwLock = new ReaderWriterLock();
		private readonly IElementsLoader _elementsLoader;
		private readonly ISearchItemsAlgorithm _searchItemsAlgorithm;
		private readonly ILangTraslator _langTraslator = new LangTraslator();
		private readonly ITracerService _tracer;
		/// <summary>
		/// Set while UpdateContainersInternal runs, and both UpdateContainers and
		/// UpdateContainersInternal return early while it is true. A forced refresh gets past the
		/// first check and runs the replication action, but then stops at the second.
		/// </summary>
		private volatile bool _isNowUpdating = false;
		/// <summary>
		/// The most recent load task, which WaitForInitialize blocks on; each UpdateContainers call
		/// that gets past its early return replaces it.
		/// </summary>
		private Task _updateContainersTask;
		/// <summary>
		/// Loaded items keyed by Id; all writes to these maps happen under the writer lock in
		/// UpdateContainersInternal.
		/// </summary>
		private readonly Dictionary<int, AgentItem> _agentsMap = new Dictionary<int, AgentItem>();
		private readonly Dictionary<int, ProductItem> _productsMap = new Dictionary<int, ProductItem>();
		private readonly Dictionary<int, ServiceItem> _servicesMap = new Dictionary<int, ServiceItem>();

		/// <summary>
		/// Per-agent search text from the algorithm's GetStringFromAgentItem, keyed by agent id;
		/// agent searches scan copies of it as a substring prefilter. Within a load it is built
		/// after _agentsMap.
		/// </summary>
		private readonly Dictionary<int, string> _agentsAsStrings = new Dictionary<int, string>();
		private readonly Dictionary<int, string> _productsAsStrings = new Dictionary<int, string>();
		private readonly Dictionary<int, ContactItem> _contactsMap = new Dictionary<int, ContactItem>();
		private readonly Dictionary<int, VehicleItem> _vehiclesMap = new Dictionary<int, VehicleItem>();
		private readonly Dictionary<int, BarcodeItem> _barcodesMap = new Dictionary<int, BarcodeItem>();

		private readonly object _updateTimeLock = new object();
		private DateTime _lastUpdateTimeInner = DateTime.Now;
		/// <summary>
		/// False until a load completes. UpdateContainers(true) clears it again, which makes
		/// WaitForInitialize block on the new load.
		/// </summary>
		private bool _isInitialized = false;
		/// <summary>
		/// Milliseconds to wait for the reader or writer lock; if that time runs out the locked
		/// operation is skipped and only logged.
		/// </summary>
		public int LockTimeoutMlSec { get; set; } = 60000;
		/// <summary>
		/// Maximum age of the loaded data before a search starts a background reload; that search
		/// still uses the current data.
		/// </summary>
		public TimeSpan UpdateLag { get; set; } = TimeSpan.FromSeconds(120);
		/// <summary>
		/// Invoked before a load only when a refresh is forced after initialization.
		/// </summary>
		private Action _replicationAction;
		/// <summary>
		/// Raised during a load that runs while _isInitialized is false, after the maps are filled
		/// but before the search strings are built.
		/// </summary>
		public Action MapsLoaded;

		/// <summary>
		/// Taken from the first loaded agent's entity the first time agents exist; its EntityStored
		/// event then forces reloads. While no agents are loaded it stays null and is tried again
		/// on each load.
		/// </summary>
		private IEntityDomain _entityDomain = null;
		/// <summary>
		/// Entity types whose storing forces a full reload through UpdateContainers(true).
		/// </summary>
		private readonly Type[] _updatableTypes = new Type[]
		{
			typeof(Service),
			typeof(Agent),
			typeof(Product),
			typeof(Vehicle),
			typeof(Contact),
			typeof(Barcode)
		};

		/// <summary>
		/// Loader, algorithm and tracer are required; replicationAction may be null. The initial
		/// load is started with the flag set while _isInitialized is still false, so it is not a
		/// forced refresh, and the first search waits for it.
		/// </summary>
		public SearchElementsService(IElementsLoader elementsLoader, ISearchItemsAlgorithm searchItemsAlgorithm,
			Action replicationAction, ITracerService tracer)
		{
			_elementsLoader = elementsLoader ?? throw new ArgumentNullException(nameof(elementsLoader));
			_searchItemsAlgorithm = searchItemsAlgorithm ?? throw new ArgumentNullException(nameof(searchItemsAlgorithm));
			_replicationAction = replicationAction;
			_tracer = tracer ?? throw new System.ArgumentNullException(nameof(tracer));

			MakeTranslatedQueryIfNoItemsFound = true;

			UpdateContainers(true);
		}

		/// <summary>
		/// When true, each search also runs a translated form of the query and merges the extra
		/// matches; the constructor turns it on.
		/// </summary>
		public bool MakeTranslatedQueryIfNoItemsFound { get; set; }

		/// <summary>
		/// A blank query returns nothing, and no filter is applied.
		/// </summary>
		public IList<FoundItem> SearchAgents(string query)
		{
			return SearchAgents(query, false, null);
		}

		/// <summary>
		/// Returns at once after a completed load; otherwise blocks on the current load task. With
		/// no token there is no time limit; with one, cancellation throws
		/// OperationCanceledException. If the load failed, Wait rethrows its exception wrapped in
		/// an AggregateException.
		/// </summary>
		private void WaitForInitialize(CancellationToken? token)
		{
			if (_isInitialized)
				return;

			// Only decides whether the messages are logged; the waiting is the same either way.
			var hasStartedIntitialize = !_updateContainersTask.IsCompleted;
			ToLog($"WaitForInitialize: {_updateContainersTask.Status}; {_updateContainersTask.AsyncState}; {_updateContainersTask.IsCompleted}; {_updateContainersTask.CreationOptions}", hasStartedIntitialize);

			if (!token.HasValue)
			{
				_updateContainersTask.Wait();
			}
			else
			{
				_updateContainersTask.Wait(token.Value);
			}
			ToLog("WaitForInitialize: finished waiting", hasStartedIntitialize);
		}

		/// <summary>
		/// With getAllOnEmptyQuery false, a null or whitespace query returns an empty list without
		/// waiting for a load. With it true, a null or empty query returns every agent, passed
		/// through filterItemFunc when given, unranked and without triggering a reload. A
		/// whitespace-only query with it true reaches the string search instead: no tokens survive
		/// the split, so every agent matches, and filterItemFunc is not applied.
		/// </summary>
		public IList<FoundItem> SearchAgents(string query, bool getAllOnEmptyQuery, Func<AgentItem, bool> filterItemFunc, CancellationToken? token = null)
		{
			ToLog($"Ищем агентов по строке '{query}'");

			if (!getAllOnEmptyQuery && string.IsNullOrWhiteSpace(query))
				return new FoundItem[0];

			WaitForInitialize(token);
			token?.ThrowIfCancellationRequested();

			if (getAllOnEmptyQuery && string.IsNullOrEmpty(query))
			{
				IList<FoundItem> allAgents = new FoundItem[0];
				LockedReadOperation(() =>
				{
					allAgents = filterItemFunc != null
						? _agentsMap
							.Where(pair => filterItemFunc(pair.Value))
							.Select(pair => new FoundItem { Item = pair.Value, FoundWordDetails = new List<FoundWordDetail>() }).ToList()
						: _agentsMap.Select(pair => new FoundItem { Item = pair.Value, FoundWordDetails = new List<FoundWordDetail>() }).ToList();
				});
				return allAgents;
			}

			return QueryWithUpdate(() => QuerySearchAgentsByStrings(query, token));
		}

		/// <summary>
		/// An agent passes the prefilter when every space-separated token of the lowercased query
		/// occurs in its search string, either as typed or in the form PhoneNormalizer gives it.
		/// Surviving agents are ranked by the algorithm, and agents matched by the first,
		/// untranslated pass have their best word weight multiplied by 10. A weight of 3 there
		/// gives 30, which outranks a weight of 5 found only after translation.
		/// </summary>
		private IList<FoundItem> QuerySearchAgentsByStrings(string query, CancellationToken? token)
		{
			query = query.ToLower();
			// True when the query has no 'ё'; each agent string then has 'ё' compared as 'е', so a
			// query typed with 'е' still matches.
			var hasYo = !query.Contains('ё');
			HashSet<int> foundKeys = new HashSet<int>();
			HashSet<int> foundKeysBeforeTranslate = new HashSet<int>();
			HashSet<AgentItem> firstAgents = new HashSet<AgentItem>();
			var numberOfAttempts = 0;
			do
			{
				var querySplitted = query.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
				var querySplittedAdoptedToNormalPhone = querySplitted.ToList();
				for (var groupIndex = 0; groupIndex < querySplittedAdoptedToNormalPhone.Count; groupIndex++)
				{
					querySplittedAdoptedToNormalPhone[groupIndex] =
						PhoneNormalizer.GetNormalizedValue(querySplittedAdoptedToNormalPhone[groupIndex]).ToLower();
				}

				// Copies the strings under a short reader lock so the scan below works on a
				// snapshot.
				Dictionary<int, string> agentsAsStrings = new Dictionary<int, string>();
				LockedReadOperation(() =>
				{
					agentsAsStrings = _agentsAsStrings.ToDictionary(ps => ps.Key, ps => ps.Value);
				});

				foreach (var agentAsString in agentsAsStrings)
				{
					token?.ThrowIfCancellationRequested();

					var agentSearchString = hasYo
						? agentAsString.Value.Replace('ё', 'е').Replace('Ё', 'Е')
						: agentAsString.Value;

					// Keys already found in the first pass are not tested again.
					if (!foundKeys.Contains(agentAsString.Key))
					{
						var hasWord = true;
						for (var groupIndex = 0; groupIndex < querySplitted.Count; groupIndex++)
						{
							if (agentSearchString.Contains(querySplitted[groupIndex])
							    || agentSearchString.Contains(querySplittedAdoptedToNormalPhone[groupIndex]))
								continue;

							hasWord = false;
							break;
						}
						if (hasWord)
							foundKeys.Add(agentAsString.Key);
					}
				}

				ToLog($"Нашли {foundKeys.Count} агентов по строке '{query}'");

				// Without translation the loop stops after one pass and foundKeysBeforeTranslate
				// stays empty, so no agent gets the ranking boost.
				if (!MakeTranslatedQueryIfNoItemsFound)
					break;

				if (numberOfAttempts == 0)
					foundKeysBeforeTranslate = new HashSet<int>(foundKeys);

				// Runs after each pass, so after two passes the query has gone through Translate
				// twice; that value is what QuerySearch and the log messages below receive.
				query = _langTraslator.Translate(query);

				numberOfAttempts++;
			} while (numberOfAttempts < 2);

			var foundAgents = new List<AgentItem>();

			LockedReadOperation(() =>
			{
				foundKeys.ForEach(key =>
				{
					// Keys missing from _agentsMap are skipped.
					if (_agentsMap.TryGetValue(key, out var agent))
					{
						foundAgents.Add(agent);
						if (foundKeysBeforeTranslate.Contains(key))
							firstAgents.Add(agent);
					}
				});
			});

			var result = QuerySearch(query, q => _searchItemsAlgorithm.SearchAgentItems(foundAgents, q), token)
				.OrderByDescending(item => item.FoundWordDetails.Max(fwd => fwd.Weight) * (firstAgents.Contains(item.Item) ? 10 : 1))
				.ToList();
			token?.ThrowIfCancellationRequested();

			ToLog($"Нашли {result.Count} агентов по QuerySearch() (строка '{query}')");

			// Agents that passed the prefilter but were not returned by the algorithm are
			// appended, matched by Id, after the ranked ones and with no FoundWordDetails set.
			if (result.Count < foundAgents.Count)
			{
				var otherResult = foundAgents.Select(a => new FoundItem
				{
					Item = a
				}).ToList();

				result.AddRange(otherResult.Where(afi => !result.Any(ri => ri.Item.Id == afi.Item.Id)));
			}

			ToLog($"Вернули {result.Count} агентов (строка '{query}')");

			return result;
		}

		/// <summary>
		/// A blank query returns an empty list. activeOnly drops products whose Active flag is
		/// false after the search, inside the same reader lock.
		/// </summary>
		public IList<FoundItem> SearchProducts(string query, bool activeOnly, CancellationToken? token = null)
		{
			if (string.IsNullOrWhiteSpace(query))
			{
				return new FoundItem[0];
			}

			WaitForInitialize(token);

			IList<FoundItem> result =
				activeOnly
					? QueryWithUpdate(() =>
						QuerySearchProductsByStrings(query, token).Where(p => ((ProductItem)p.Item).Active).ToList())
					: QueryWithUpdate(() => QuerySearchProductsByStrings(query, token));
			return result;
		}

		/// <summary>
		/// Uses the same two-pass substring prefilter as the agent search, with three differences.
		/// Each token's alternative form has special symbols removed by
		/// OemUtils.ReplaceSpecSymbols, matches are kept in a list, and the ranking gives no boost
		/// to untranslated hits.
		/// </summary>
		private IList<FoundItem> QuerySearchProductsByStrings(string query, CancellationToken? token)
		{
			List<int> foundKeys = new List<int>();
			var numberOfAttempts = 0;
			do
			{
				// Only the tokens are lowercased; the query passed to Translate keeps its original
				// case.
				var querySplitted = query.ToLower().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
				var querySplittedAdoptedToNormalPhone = querySplitted.ToList();
				for (var groupIndex = 0; groupIndex < querySplittedAdoptedToNormalPhone.Count; groupIndex++)
				{
					querySplittedAdoptedToNormalPhone[groupIndex] =
						OemUtils.ReplaceSpecSymbols(querySplittedAdoptedToNormalPhone[groupIndex], string.Empty).ToLower();
				}

				Dictionary<int, string> productsAsStrings = new Dictionary<int, string>();
				LockedReadOperation(() =>
				{
					productsAsStrings = _productsAsStrings.ToDictionary(ps => ps.Key, ps => ps.Value);
				});

				foreach (var productAsString in productsAsStrings)
				{
					token?.ThrowIfCancellationRequested();
					if (!foundKeys.Contains(productAsString.Key))
					{
						var hasWord = true;
						for (var groupIndex = 0; groupIndex < querySplitted.Count; groupIndex++)
						{
							if (productAsString.Value.Contains(querySplitted[groupIndex])
							    || productAsString.Value.Contains(querySplittedAdoptedToNormalPhone[groupIndex]))
								continue;

							hasWord = false;
							break;
						}
						if (hasWord)
							foundKeys.Add(productAsString.Key);
					}
				}

				if (!MakeTranslatedQueryIfNoItemsFound)
					break;

				query = _langTraslator.Translate(query);

				numberOfAttempts++;
			} while (numberOfAttempts < 2);

			var foundProducts = new List<ProductItem>();
			LockedReadOperation(() =>
			{
				// Found products are taken by scanning _productsMap, so the order of foundKeys is
				// not kept.
				foundProducts = _productsMap.Where(a => foundKeys.Contains(a.Key)).Select(a => a.Value).ToList();
			});

			var result = QuerySearch(query, q => _searchItemsAlgorithm.SearchProductsItems(foundProducts, q, false), token)
				.OrderByDescending(item => item.FoundWordDetails.Max(fwd => fwd.Weight))
				.ToList();
			token?.ThrowIfCancellationRequested();

			// As in the agent search, prefilter hits that the algorithm skipped are appended
			// unranked.
			if (result.Count < foundProducts.Count)
			{
				var otherResult = foundProducts.Select(a => new FoundItem
				{
					Item = a
				}).ToList();

				result.AddRange(otherResult.Where(afi => !result.Any(ri => ri.Item.Id == afi.Item.Id)));
			}

			return result;
		}

		/// <summary>
		/// Services have no prefilter: the algorithm runs over every entry of _servicesMap, once as
		/// typed and once translated when that is enabled. activeOnly keeps only items whose
		/// IsActive is true.
		/// </summary>
		public IList<FoundItem> SearchServices(string query, bool activeOnly, CancellationToken? token = null)
		{
			if (string.IsNullOrWhiteSpace(query))
			{
				return new FoundItem[0];
			}

            ToLog($"Ищем услуги по строке '{query}'", true);
			WaitForInitialize(token);

			IList<FoundItem> result = activeOnly
				? QueryWithUpdate(() => QuerySearch(query, q => _searchItemsAlgorithm.SearchServicesItems(_servicesMap.Values, q), token)
					.Where(p => ((ServiceItem)p.Item).IsActive).ToList())
				: QueryWithUpdate(() => QuerySearch(query, q => _searchItemsAlgorithm.SearchServicesItems(_servicesMap.Values, q), token));
			ToLog($"Нашли {result.Count} услуг по строке '{query}'", true);
			return result;
		}

		/// <summary>
		/// Runs searchFunc under the reader lock, so a load cannot write the maps mid-search. If
		/// that lock is not obtained within LockTimeoutMlSec, the empty array is returned.
		/// Afterwards, when the last load started or ended more than UpdateLag ago, a background
		/// reload is started; this search does not wait for it.
		/// </summary>
		public IList<FoundItem> QueryWithUpdate(Func<IList<FoundItem>> searchFunc)
		{
			ToLog("SearchItems - begin");
			IList<FoundItem> result = new FoundItem[0];
			LockedReadOperation(() =>
			{
				result = searchFunc.Invoke();
			});	
			if (DateTime.Now - LastUpdateTime > UpdateLag)
			{
				UpdateContainers();
			}
			ToLog($"SearchItems: result?.Count = {result?.Count}");
			return result;
		}

		/// <summary>
		/// Starts a background load unless one is already running. Passing true marks the service
		/// uninitialized, so later searches block until the new load completes. If the service was
		/// already initialized, true also forces the replication action and skips the running-load
		/// check here.
		/// </summary>
		public void UpdateContainers(bool waitForContainersUpdatedAtNextSearch = false)
		{
		    var isNeedToRefreshEntityDomain = waitForContainersUpdatedAtNextSearch && _isInitialized;
            if (!isNeedToRefreshEntityDomain && _isNowUpdating)
				return;

			if(waitForContainersUpdatedAtNextSearch)
				_isInitialized = false;

			_updateContainersTask = Task.Run(() => UpdateContainersInternal(isNeedToRefreshEntityDomain));
		}

		/// <summary>
		/// Static, so it is shared by all instances; it guards each load's task list between the
		/// code that starts the loads and the monitor task.
		/// </summary>
		private static readonly object _taskLocker = new object();
	    /// <summary>
	    /// Loads services on this thread and agents, vehicles, contacts, barcodes and products in
	    /// parallel, then waits for all of them. It then fills the maps, links related items and
	    /// builds the agent and product search strings. A loader exception escapes Task.WhenAll,
	    /// leaves _isInitialized false and faults the task WaitForInitialize waits on. The finally
	    /// block always clears _isNowUpdating.
	    /// </summary>
	    public async Task UpdateContainersInternal(bool isNeedToRefreshEntityDomain)
	    {
			DurationHelper.InitTiming("UpdateContainers");
            if (isNeedToRefreshEntityDomain)
		    {
		        _replicationAction?.Invoke();
		    }

			// Checked after the replication action, so a forced refresh during a running load
			// still replicates but loads nothing.
			if (_isNowUpdating)
				return;

			_isNowUpdating = true;
			try
			{
			ToLog("UpdateContainers - begin", !_isInitialized);
			// Setting it at the start stops searches made during the load from requesting another
			// reload through the age check.
			LastUpdateTime = DateTime.Now;

			var services = _elementsLoader.LoadItems<ServiceItem>().ToArray();
			AgentItem[] agents = null;
			ProductItem[] products = null;
			VehicleItem[] vehicles = null;
			ContactItem[] contacts = null;
			BarcodeItem[] barcodes = null;

			var taskPool = new List<Task>();
			lock (_taskLocker)
			{
				taskPool.Add(Task.Run(() =>
				{
					agents = _elementsLoader.LoadItems<AgentItem>().ToArray();
				}));
				taskPool.Add(Task.Run(() =>
				{
					vehicles = _elementsLoader.LoadItems<VehicleItem>().ToArray();
				}));
				taskPool.Add(Task.Run(() =>
				{
					contacts = _elementsLoader.LoadItems<ContactItem>().ToArray();
				}));
				taskPool.Add(Task.Run(() =>
				{
					barcodes = _elementsLoader.LoadItems<BarcodeItem>().ToArray();
				}));
				taskPool.Add(Task.Run(() =>
				{
					products = _elementsLoader.LoadItems<ProductItem>().ToArray();
				}));
			}
			// Monitor task: polls every 10 ms and logs each load task as it completes, stopping
			// once the five load tasks other than itself have finished. It adds no data, but
			// WhenAll waits on it too.
			taskPool.Add(Task.Run(() =>
			{
				var finishedTasks = new List<Task>();
				while (true)
				{
					lock (_taskLocker)
					{
						var finishedfinishedTasks = taskPool.FirstOrDefault(task => task.IsCompleted && !finishedTasks.Contains(task));
						if (finishedfinishedTasks != null)
						{
							ToLog($"UpdateContainers - FINISHED task {taskPool.IndexOf(finishedfinishedTasks)}");
							finishedTasks.Add(finishedfinishedTasks);

							if (finishedTasks.Count == taskPool.Count - 1)//тот таск который проверяет
								break;
						}
					}

					Thread.Sleep(10);
				}
			}));

			await Task.WhenAll(taskPool.ToArray());

			ToLog($"UpdateContainers - LoadItems finished ({DurationHelper.GetSecondsString("UpdateContainers")})", !_isInitialized);

			if (_entityDomain.IsNull())
			{
				_entityDomain = agents.FirstOrDefault()?.Entity.EntityDomain;

				if (_entityDomain != null)
				{
					_entityDomain.EntityStored += entity =>
					{
						if (_updatableTypes.Contains(entity.GetType()))
							UpdateContainers(true);
					};
				}
			}

			// Contacts, vehicles and barcodes are merged by Id. Entries are added or overwritten,
			// and no code here removes ids the loader stopped returning.
			LockedWriteOperation(() =>
			{
				foreach (var contactItem in contacts)
				{
					_contactsMap[contactItem.Id] = contactItem;
				}
				foreach (var vehicleItem in vehicles)
				{
					_vehiclesMap[vehicleItem.Id] = vehicleItem;
				}
				foreach (var barcodeItem in barcodes)
				{
					_barcodesMap[barcodeItem.Id] = barcodeItem;
				}
			});

			// Groups are built from the merged maps, so they include items kept from earlier
			// loads. Barcodes are grouped first by RefType, then by RefId.
			var contactsByAgent = _contactsMap.GroupBy(c => c.Value.AgentID, c => c.Value)
				.ToDictionary(group => group.Key, group => group.ToList());
			var vehiclesByAgent = _vehiclesMap.GroupBy(v => v.Value.AgentID, v => v.Value)
				.ToDictionary(group => group.Key, group => group.ToList());

			var groupedBarcodes = _barcodesMap
				.GroupBy(pair => pair.Value.RefType, pair => pair.Value)
				.ToDictionary(
					group => group.Key, group => group
						.GroupBy(barcodeItem => barcodeItem.RefId, barcodeItem => barcodeItem)
						.ToDictionary(barcodeItems => barcodeItems.Key, barcodeItems => barcodeItems.ToList()));

			LockedWriteOperation(() =>
			{
				foreach (var agentItem in agents)
				{
					_agentsMap[agentItem.Id] = agentItem;

					// When an agent has no entry in one of these groups, the matching property is
					// left untouched.
					if (vehiclesByAgent.ContainsKey(agentItem.Id))
						agentItem.VehicleItems = vehiclesByAgent[agentItem.Id];

					if (contactsByAgent.ContainsKey(agentItem.Id))
						agentItem.ContactItems = contactsByAgent[agentItem.Id];

					// Barcodes link to their owners through the RefType values "Agent", "Product"
					// and "Service".
					if (groupedBarcodes.ContainsKey("Agent") && groupedBarcodes["Agent"].ContainsKey(agentItem.Id))
						agentItem.Barcodes = groupedBarcodes["Agent"][agentItem.Id];
				}

				foreach (var productItem in products)
				{
					_productsMap[productItem.Id] = productItem;

					if (groupedBarcodes.ContainsKey("Product") && groupedBarcodes["Product"].ContainsKey(productItem.Id))
						productItem.Barcodes = groupedBarcodes["Product"][productItem.Id];
				}

				foreach (var serviceItem in services)
				{
					_servicesMap[serviceItem.Id] = serviceItem;
					if (groupedBarcodes.ContainsKey("Service") && groupedBarcodes["Service"].ContainsKey(serviceItem.Id))
						serviceItem.Barcodes = groupedBarcodes["Service"][serviceItem.Id];
				}
			});
			ToLog($"UpdateContainers: _agentsMap - {_agentsMap.Count}, _productsMap - {_productsMap.Count}, _servicesMap - {_servicesMap.Count}" +
				$" ({DurationHelper.GetSecondsString("UpdateContainers")})", !(_isInitialized && agents.Length == 0 && products.Length == 0 && services.Length == 0));
			// Fires for any load that runs while _isInitialized is false: the first one, one after
			// a failed load, or one forced by UpdateContainers(true).
			if (!_isInitialized)
			{
				MapsLoaded?.Invoke();
			}

			// Search strings are built under a separate writer lock after the maps. An exception
			// here is logged and stops the remaining strings for this load, but the load still
			// completes and marks the service initialized.
			LockedWriteOperation(() =>
			{
				try
				{
					foreach (var agent in agents)
					{
						_agentsAsStrings[agent.Id] = _searchItemsAlgorithm.GetStringFromAgentItem(agent);
					}

					foreach (var product in products)
					{
						_productsAsStrings[product.Id] = _searchItemsAlgorithm.GetStringFromProductItem(product);
					}
				}
				catch (Exception ex)
				{
					ToLog($"UpdateContainers EXCEPTION: {ex}", true);
				}
			});
			ToLog($"UpdateContainers: _agentsAsStrings - {_agentsAsStrings.Count}, _productsAsStrings - {_productsAsStrings.Count}" +
				$" ({DurationHelper.GetSecondsString("UpdateContainers")})", !_isInitialized);
			LastUpdateTime = DateTime.Now;
			_isNowUpdating = false;
			// Becomes true only after the strings are built, so searches skip WaitForInitialize
			// only once a whole load has finished.
			_isInitialized = true;
			}
			finally
			{
				_isNowUpdating = false;
			}
		}

		/// <summary>
		/// Runs action under the writer lock, waiting up to LockTimeoutMlSec. On timeout
		/// AcquireWriterLock throws ApplicationException, the outer catch logs it, and action does
		/// not run. Other exceptions from action propagate after the lock is released, and errors
		/// from the release are ignored.
		/// </summary>
		private void LockedWriteOperation(Action action)
		{
			try
			{
				_rwLock.AcquireWriterLock(LockTimeoutMlSec);
				try
				{
					try
					{
						action.Invoke();
					}
					catch (ApplicationException)
					{
						ToLog($"AcquireWriterLock - timeout ({LockTimeoutMlSec} ms)");
					}
				}
				finally
				{
					try
					{
						_rwLock.ReleaseWriterLock();
					}
					catch
					{
					}
				}
			}
			catch (ApplicationException ex)
			{
				ToLog($"ApplicationException: ReleaseWriterLock timeout ({LockTimeoutMlSec}) is expired. Message: {ex.Message}", true);
			}
		}

		/// <summary>
		/// Reader-lock counterpart of LockedWriteOperation, with the same timeout and exception
		/// handling. Callers capture their value inside the action and keep their default when the
		/// lock is not obtained.
		/// </summary>
		private void LockedReadOperation(Action action)
		{
			try
			{
				_rwLock.AcquireReaderLock(LockTimeoutMlSec);
				try
				{
					try
					{
						action.Invoke();
					}
					catch (ApplicationException)
					{
						ToLog($"AcquireReaderLock - timeout ({LockTimeoutMlSec} ms)");
					}
				}
				finally
				{
					try
					{
						_rwLock.ReleaseReaderLock();
					}
					catch
					{
					}
				}
			}
			catch (ApplicationException ex)
			{
				ToLog($"ApplicationException: ReleaseReaderLock timeout ({LockTimeoutMlSec}) is expired. Message: {ex.Message}", true);
			}
		}

		/// <summary>
		/// Runs queryFunc on the query, then, when translation is on, on its translated form. Only
		/// items not already present by object.Equals are appended, so untranslated results come
		/// first. Cancellation is checked before and after the first call.
		/// </summary>
		private IList<FoundItem> QuerySearch(string query, Func<string, IList<FoundItem>> queryFunc, CancellationToken? token)
		{
			token?.ThrowIfCancellationRequested();

			var result = new List<FoundItem>(queryFunc.Invoke(query));

			token?.ThrowIfCancellationRequested();

			if (MakeTranslatedQueryIfNoItemsFound)
			{
				var newQuery = _langTraslator.Translate(query);
				var otherItems = queryFunc(newQuery).ToArray();

				result.AddRange(otherItems.Where(fi => !result.Any(ri => object.Equals(ri.Item, fi.Item))));
			}

			return result;
		}

		/// <summary>
		/// Read by search threads and written by the load task, so both sides go through
		/// _updateTimeLock.
		/// </summary>
		private DateTime LastUpdateTime
		{
			get
			{
				lock (_updateTimeLock)
				{
					return _lastUpdateTimeInner;
				}
			}
			set
			{
				lock (_updateTimeLock)
				{
					_lastUpdateTimeInner = value;
				}
			}
		}

		/// <summary>
		/// Sends the message to the tracer with this service as the source.
		/// </summary>
		private void ToLog(string message, bool isInfoKind = false)
		{
			isInfoKind = true;		// Отладочное
			_tracer.Trace(this, isInfoKind ? TracerEventKind.Info : TracerEventKind.Debug, message);
		}
	}
}
