/*
 * Typed collection of Campaign objects on the entity collection base. Each member passes straight
 * to the inherited List, the indexer casts items back to Campaign, and OnValidate throws for
 * anything else.
 */
using System;
using System.Collections.Generic;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities {
    public class CampaignCollection : EntityCollection {
        public CampaignCollection(Ralnevio.Jacar.Entity.CollectionState state) : base(state) { }
        public CampaignCollection() { }
        public void Insert(int index, Campaign value) {
            List.Insert(index, value);
        }
        public int Add(Campaign value) {
            return List.Add(value);
        }
        public void Remove(Campaign value) {
            List.Remove(value);
        }

        public Campaign this[int index] {
            // Out-of-range indexes are reported by the inner List, and the cast depends on
            // OnValidate having kept other types out.
            get { return (Campaign)(List[index]); }
            set { List[index] = value; }
        }

        public int IndexOf(Campaign value) {
            return (List.IndexOf(value));
        }


        public bool Contains(Campaign value) {
            return List.Contains(value);
        }

        protected override void OnValidate(object value) {
            base.OnValidate(value);
            // The base check runs first; since null fails the type test, null is rejected here
            // like any other non-Campaign value.
            if (!(value is Campaign)) throw new ArgumentException("value should be Action for this collection", "value");
        }

    }
}
