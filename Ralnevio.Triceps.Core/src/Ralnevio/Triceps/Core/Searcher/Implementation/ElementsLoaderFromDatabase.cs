/*
 * Loads the search items of one item type whose database rows have changed since the last load,
 * and keeps, per type, the highest version it has seen so that each later call reads only newer
 * rows. LoadItems first runs a select over the row versions to get the changed ids, then fetches
 * the matching entities from the domain with up to four attempts, and wraps each entity in a new
 * item. For contacts and vehicles it also copies the parent agent id from the second column of the
 * query result. The per-type version map is instance state shared by all calls and is moved
 * forward only after a load succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvezo.Collections;
using Ralnevio.Common.ExtensionMethods;
using Ralnevio.Jacar.Entity;
using Ralnevio.Triceps.Core.Entities;
using System.Diagnostics;
using Ralnevio.Interfaces.TracerInterfaces;
using Ralnevio.Triceps.Core.Searcher.Models;
using ServiceItem = Ralnevio.Triceps.Core.Searcher.Models.ServiceItem;
using Ralnevio.Triceps.Core.Searcher.Operations;
using Ralnevio.Utils.Helpers;
using System.Threading;

namespace Ralnevio.Triceps.Core.Searcher.Implementation
{
    public class ElementsLoaderFromDatabase : IElementsLoader
    {
        private readonly EntityDomainTriceps _domain;
        /// <summary>
        /// Select command for each item type; {0} is filled with the last stored version for that
        /// type. Column 0 must be the entity id, and for contacts and vehicles column 1 is the
        /// parent agent id.
        /// </summary>
        private readonly Dictionary<Type, string> _selectCommandsMap = new Dictionary<Type, string>
                                                                    {
                                                                        { typeof(AgentItem), ReadAgentsCommand },
                                                                        { typeof(ProductItem), ReadProductsCommand },
                                                                        { typeof(ServiceItem), ReadServicesCommand },
                                                                        { typeof(VehicleItem), ReadVehiclesCommand },
                                                                        { typeof(ContactItem), ReadContactsCommand },
                                                                        { typeof(BarcodeItem), ReadBarcodesCommand },
                                                                    };

        /// <summary>
        /// Highest row version loaded so far for each type. It starts at 0, so the first call reads
        /// every row whose version is above 0.
        /// </summary>
        private readonly Dictionary<Type, long> _lastVersionsMap = new Dictionary<Type, long>
                                                                    {
                                                                        { typeof(AgentItem), 0 },
                                                                        { typeof(ProductItem), 0 },
                                                                        { typeof(ServiceItem), 0 },
                                                                        { typeof(VehicleItem), 0 },
                                                                        { typeof(ContactItem), 0 },
                                                                        { typeof(BarcodeItem), 0 },
                                                                    };

        private readonly ITracerService _tracer;

        public ElementsLoaderFromDatabase(EntityDomainTriceps domain, ITracerService tracer)
        {
            _domain = domain;
            _tracer = tracer;
        }

        public IList<T> LoadItems<T>() where T : SearchItem, new()
        {
            var items = new List<T>();
            try
            {
                // An item type missing from these maps throws KeyNotFoundException here; the outer
                // catch traces it and an empty list is returned.
                var readCommand = _selectCommandsMap[typeof (T)];
                var lastVersion = _lastVersionsMap[typeof (T)];

                var timerKey = string.Format("LoadItems_{0}", typeof(T));
                DurationHelper.InitTiming(timerKey);
                _tracer.Trace(this, TracerEventKind.FullInfo, string.Format("LoadItems: start. Type {0}", typeof(T)));

                // For example, with a stored version of 17 the agents query becomes "... WHERE
                // Version > 17;", so only rows changed after the last load come back.
                var rows = _domain.Database.GetObjectsAsList(string.Format(readCommand, lastVersion));
                // The set drops repeated ids, and the cast requires column 0 to hold an int.
                var idsSet = new HashSet<int>(rows.Select(o => (int) o[0]));
                // Only contacts and vehicles read a parent id. ToDictionary throws on a repeated
                // id, and "as int?" gives null when column 1 is DBNull or not an int.
                var parentIdsDictionary = (typeof(T) == typeof(ContactItem) || typeof(T) == typeof(VehicleItem)) ? 
                    rows.ToDictionary(o => (int)o[0], o => o[1] as int?)
                    : null;
                _tracer.Trace(this, TracerEventKind.FullInfo, string.Format("LoadItems: found {0} ids of type {1}, ({2})", idsSet.Count, typeof(T).Name, DurationHelper.GetSecondsString(timerKey)));

                // triesCount is checked before it is raised, so there are up to four attempts with
                // a two-second pause between them; the fourth failure is rethrown to the outer
                // catch.
                for (int triesCount = 0; ; )
                {
                    try
                    {
                        items.Clear();
                        // Few ids are fetched one by one: 5 ids means 5 domain calls. From 20 ids
                        // up, one full list is fetched and filtered by the id set, so 500 ids cost
                        // one list call instead of 500 calls.
                        if (idsSet.Count < 20)
                        {
                            // Each attempt starts from an empty items list, so entities added
                            // before a failed attempt are not added again on the next attempt.
                            idsSet.ForEach(i => items.Add(new T {Entity = GetTypedEntity<T>(i)}));
                        }
                        else
                        {
                            var collection = GetTypedEntityCollection<T>();
                            _tracer.Trace(this, TracerEventKind.FullInfo, string.Format("LoadItems: got collection from cache: {0} items of type {1}, ({2})", collection.Count, typeof(T).Name, DurationHelper.GetSecondsString(timerKey)));
                            foreach (TricepsEntityBase entity in collection)
                            {
                                // Entities not in the changed-id set are skipped, so the list
                                // holds only the rows the version query returned.
                                if (idsSet.Contains(entity.ID.Value))
                                {
                                    items.Add(new T { Entity = entity });
                                }
                            }
                       }
                        break;
                    }
                    catch (Exception ex)
                    {
                        if (triesCount == 3) throw;
                        triesCount++;
                        _tracer.Trace(this, TracerEventKind.Error, string.Format("LoadItems: Type {0}. GetTypedEntity exception: {1}; triesCount = {2}", typeof(T), ex.Message, triesCount));
                        Thread.Sleep(TimeSpan.FromSeconds(2));
                    }
                }

                // Copies the parent agent id onto each contact; a null parent leaves AgentID as it
                // was set by the item.
                if (typeof (T) == typeof (ContactItem))
                {
                    items.ForEach(item =>
                                  {
                                      if (parentIdsDictionary[item.Id].HasValue)
                                      {
                                          ((ContactItem)(object)item).AgentID = parentIdsDictionary[item.Id].Value;
                                      }
                                  });
                }
                if (typeof (T) == typeof (VehicleItem))
                {
                    items.ForEach(item =>
                                  {
                                      if (parentIdsDictionary[item.Id].HasValue)
                                      {
                                          ((VehicleItem) (object) item).AgentID = parentIdsDictionary[item.Id].Value;
                                      }
                                  });
                }

                // Logs the number of ids found, not items.Count. The two differ when an entity was
                // missing.
                _tracer.Trace(this, TracerEventKind.FullInfo, string.Format("LoadItems: filled {0} items of type {1}, ({2})", idsSet.Count, typeof(T).Name, DurationHelper.GetSecondsString(timerKey)));

                // Example: items with versions 12 and 17 store 17. If items is empty,
                // GetLastRowVersion gives 0 and Math.Max keeps the old version, so the same rows
                // are asked for again next time.
                lastVersion = Math.Max(lastVersion, GetLastRowVersion(items));
                _lastVersionsMap[typeof (T)] = lastVersion;
            }
            catch (Exception ex)
            {
                // On any failure the version map is not updated, and whatever items already holds
                // is returned.
                _tracer.Trace(this, TracerEventKind.Error, string.Format("LoadItems: Type {0}. Exception: {1}", typeof(T), ex));
            }
            return items;
        }

        public IList<BarcodeItem> LoadBarcodeItems()
        {
            return null;
        }

        /// <summary>
        /// Fetches one entity by id through the domain getter that matches T; returns null for any
        /// other type.
        /// </summary>
        private TricepsEntityBase GetTypedEntity<T>(int i) where T : SearchItem, new()
        {
            if (typeof (T) == typeof (AgentItem)) return _domain.GetAgent(new EntityID(i));
            if (typeof (T) == typeof (ProductItem)) return _domain.GetProduct(new EntityID(i));
            if (typeof (T) == typeof (ServiceItem)) return _domain.GetService(new EntityID(i));
            if (typeof (T) == typeof (ContactItem)) return _domain.GetContact(new EntityID(i));
            if (typeof (T) == typeof (VehicleItem)) return _domain.GetVehicle(new EntityID(i));
            if (typeof (T) == typeof (BarcodeItem)) return _domain.GetBarcode(new EntityID(i));


            return null;
        }

        /// <summary>
        /// Lists every entity of T's kind through the matching domain method; returns null for any
        /// other type.
        /// </summary>
        private EntityCollection GetTypedEntityCollection<T>() where T : SearchItem, new()
        {
            if (typeof (T) == typeof (AgentItem)) return _domain.ListAgents();
            if (typeof (T) == typeof (ProductItem)) return _domain.ListProducts();
            if (typeof (T) == typeof (ServiceItem)) return _domain.ListServices();
            if (typeof (T) == typeof (ContactItem)) return _domain.ListContacts();
            if (typeof (T) == typeof (VehicleItem)) return _domain.ListVehicles();
            if (typeof (T) == typeof (BarcodeItem)) return _domain.ListBarcodes();

            return null;
        }

        /// <summary>
        /// Highest Version among the items, or 0 for an empty list.
        /// </summary>
        private static long GetLastRowVersion<T>(List<T> items) where T : SearchItem
        {
            return !items.Any() ? 0 : items.Max(t => t.Version);
        }

        const string ReadAgentsCommand = "SELECT AgentID AS Id FROM Agent_S WHERE Version > {0};";
        const string ReadProductsCommand = "SELECT p.ProductID AS Id FROM Product_S AS p WHERE p.Version > {0};";
        const string ReadServicesCommand = "SELECT s.ServiceId AS Id FROM Service_S AS s WHERE s.Version > {0};";
        /// <summary>
        /// ContactID comes first so that it is read as the id in column 0; the AgentID column,
        /// despite its alias, is read as the parent id.
        /// </summary>
        const string ReadContactsCommand = "SELECT c.ContactID, c.AgentID AS Id FROM Contact_S AS c WHERE c.Version > {0};";
        const string ReadVehiclesCommand = "SELECT v.VehicleID, v.AgentID AS Id FROM Vehicle_S AS v WHERE v.Version > {0};";
        const string ReadBarcodesCommand = "SELECT b.BarcodeID AS Id FROM Barcode_S AS b WHERE b.Version > {0};";
       
    }
}
