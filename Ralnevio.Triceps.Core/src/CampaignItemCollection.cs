/*
 * A typed collection of CampaignItem entities on top of EntityCollection. Each typed member
 * forwards straight to the inherited List, so callers work with CampaignItem instead of object.
 * OnValidate adds a type check that rejects any value that is not a CampaignItem.
 */
using System;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
    #region CampaignItem collection class

    public class CampaignItemCollection : EntityCollection
    {
        #region constructors and init

        public CampaignItemCollection(CollectionState state):base(state)
        {
        }

        public CampaignItemCollection():base()
        {
        }

        #endregion

		public void Insert(int index, CampaignItem value)
		{
			List.Insert(index, value);
		}

        public int Add(CampaignItem value)
        {
            return (List.Add(value));
        }

        public void Remove(CampaignItem value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// The getter casts whatever the underlying List holds at that index to CampaignItem.
        /// </summary>
        public CampaignItem this[int index]
        {
            get
            {
                return (CampaignItem) List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        public int IndexOf(CampaignItem value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(CampaignItem value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// The base validation runs first, then the type test. A null value also fails the `is`
        /// test, so it throws ArgumentException here.
        /// </summary>
        protected override void OnValidate(object value)
        {
            base.OnValidate (value);
            if (!(value is CampaignItem))
                throw new ArgumentException("value should be ActionItem for this collection", "value");
        }
    }

    #endregion

}
