/*
 * Common base for the domain's entities. It narrows EntityDomain to EntityDomainTriceps and
 * derives state flags from the ID and the clone chain. It lazily loads custom values for a fixed
 * set of types. It also copies mapped properties between entities when their names and member
 * types match. Reload drops the custom value cache, so the next read queries the domain again.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using System.ComponentModel;

namespace Ralnevio.Triceps.Core.Entities
{
    [DataContract()]
    [EntityDescription("Объекты Трицепса")]
    public abstract class TricepsEntityBase : EntityBase
    {
        private CustomValueCollection _customValues = null;
        /// <summary>
        /// Shared by all instances and filled on first access.
        /// </summary>
        private static List<Type> _customPropertiesSupported;

        [EntityExclude, MapIgnore]
        protected static List<Type> CustomPropertiesSupported
        {
            get
            {
                // The list holds exact types only, Agent and Product. CustomValues compares it
                // with GetType, so a subclass of either type does not match.
                if (_customPropertiesSupported == null)
                {
                    _customPropertiesSupported = new List<Type>();
                    _customPropertiesSupported.Add(typeof(Agent));
                    _customPropertiesSupported.Add(typeof(Product));
                }
                return _customPropertiesSupported;
            }
        }

        protected TricepsEntityBase() { }
        protected TricepsEntityBase(IEntityDomain entityDomain) : base(entityDomain) { }

        [EntityExclude, MapIgnore]
        public new EntityDomainTriceps EntityDomain
        {
            // The cast throws InvalidCastException if the entity was given a domain of another
            // type.
            get { return (EntityDomainTriceps)base.EntityDomain; }
        }

        /// <summary>
        /// Hook for subclasses to refresh their child collections; it does nothing here.
        /// </summary>
        public virtual void ReloadChildCollections()
        {
        }

        [MapIgnore, EntityExclude, EntityDispositionSkip, Browsable(false)]
        public bool IsNew
        {
            get { return base.ID.IsNull; }
        }

        [Browsable(false), MapIgnore, EntityDispositionSkip, EntityExclude]
        public virtual bool ReadOnly
        {
            // A saved entity that is not a clone is read-only; new entities and clones can be
            // edited.
            get { return !IsClone && !IsNew; }
        }

        [EntityExclude, MapIgnore, EntityDispositionSkip, Browsable(false)]
        public TricepsEntityBase Root
        {
            // Follows Original recursively until it reaches an entity without one; for example, a
            // clone of a clone returns the first entity. The cast assumes every Original is a
            // TricepsEntityBase.
            get { return Original == null ? this : ((TricepsEntityBase)Original).Root; }
        }

        /// <summary>
        /// Copies values between two entities using the map descriptors of the given types, which
        /// may differ from the objects' runtime types.
        /// </summary>
        public static void MapEntityProperties(Type sourceType, TricepsEntityBase source, Type targetType, TricepsEntityBase target)
        {
            MapDescriptor sourceDescriptor = MapDescriptor.GetDescriptor(sourceType);
            MapDescriptor targetDescriptor = MapDescriptor.GetDescriptor(targetType);

            foreach (BaseMemberMapper sourceMapper in sourceDescriptor)
            {
                // Identity and version members are never copied, so the target keeps its own.
                if (
                        sourceMapper.Name == "ID"
                        || sourceMapper.Name == "Uuid"
                        || sourceMapper.Name == "ReplVersion"
                        || sourceMapper.Name == "DBVersion"
                    )
                {
                    continue;
                }
                // Each source member is matched by a full scan of the target members for the same
                // name and member type. A member present on only one side is skipped.
                foreach (BaseMemberMapper targetMapper in targetDescriptor)
                {
                    if (
                            sourceMapper.Name == targetMapper.Name
                            && sourceMapper.MemberType == targetMapper.MemberType
                        )
                    {
                        object sourceValue = sourceMapper.GetValue(source);
                        object targetValue = targetMapper.GetValue(target);
                        // Writes only on a difference. A null target gets the source value unless
                        // that is also null. A non-null target is overwritten, even with null,
                        // unless Equals reports the values equal. For example, target 5 with
                        // source 5 is left alone, while target 5 with source null becomes null.
                        if (targetValue == null)
                        {
                            if (sourceValue != null) targetMapper.SetValue(target, sourceValue);
                        }
                        else if (!targetValue.Equals(sourceValue)) targetMapper.SetValue(target, sourceValue);
                    }
                }
            }
        }

        [EntityExclude, MapIgnore, MapCollection]
        public CustomValueCollection CustomValues
        {
            get
            {
                if (_customValues == null)
                {
                    // Only supported types query the domain; any other type gets an empty
                    // collection, which is cached like a loaded one.
                    if (CustomPropertiesSupported.Contains(this.GetType()))
                    {
                        _customValues = EntityDomain.ListCustomValues(this);
                        // Enables tracking on all items and relates CustomValue items to this
                        // entity through Reference.
                        _customValues.TrackingAll = true;
                        _customValues.SetRelation(typeof(CustomValue), "Reference", this);
                    }
                    else
                    {
                        _customValues = new CustomValueCollection();
                    }
                }
                return _customValues;
            }
        }

        public override void Reload(bool onlyChilds)
        {
            base.Reload(onlyChilds);
            // The change event is raised only when a loaded collection was actually dropped.
            if (_customValues != null)
            {
                _customValues = null;
                OnPropertyChanged(new PropertyChangedEventArgs("CustomValues"));
            }
        }
    }
}
