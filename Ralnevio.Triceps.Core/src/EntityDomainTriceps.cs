/*
 * Part of an entity domain over an IDatabase, holding fixed letter sets and a name-to-type lookup
 * built lazily from the domain's supported types.
 */
using System;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar;
using Ralnevio.Jacar.Data;
using System.Collections;

namespace Ralnevio.Triceps.Core.Entities
{
    public partial class EntityDomainTriceps : EntityDomainSourced
    {
        const string _barcodeVersion = "1";

        /// <summary>
        /// Each Russian set has the same length as its English set: 26 and 7 letters.
        /// </summary>
        const string _ruSimple = "ЙЦУКЕНГШЩЗФЫВАПРОЛДЯЧСМИТБ";
        const string _enSimple = "QWERTYUIOPASDFGHJKLZXCVBNM";
        const string _ruComplex = "ЁХЪЖЭЮЬ";
        const string _enComplex = "QWERTYU";

        IDatabase _database;

        public Hashtable SupportedTypesByName
        {
            get
            {
                // Filled on the first read only. If GetSupportedTypes yields nothing, the table
                // stays empty and every read scans again. Two types with the same Name make Add
                // throw.
                if (_supportedTypesByName.Count == 0)
                {
                    foreach (Type st in GetSupportedTypes())
                        _supportedTypesByName.Add(st.Name, st);
                }
                return _supportedTypesByName;
            }
        }
        /// <summary>
        /// Uses a new TricepsEntityCachePolicy when the caller gives only a database.
        /// </summary>
        public EntityDomainTriceps(IDatabase database) : this(database, new TricepsEntityCachePolicy()) { }
    }
}
