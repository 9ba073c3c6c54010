/*
 * Provides a typed collection of LargeData over the base List. The typed members pass straight
 * through to that list, and the validation override rejects anything else, so the indexer's cast
 * to LargeData does not fail on values that passed that check.
 */
using System;
using System.Collections;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Triceps.Core.Entities;
using Ralnevio.Jacar;
using Ralnevio.Utils;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


namespace Ralnevio.Triceps.Core.Entities {
    public class LargeDataCollection : TricepsEntityCollection {
        public LargeDataCollection() {
        }
        
        public LargeDataCollection(Ralnevio.Jacar.Entity.CollectionState state) : 
                base(state) {
        }
        #region IList Implement
        public void Insert(int index, LargeData value) {
            base.List.Insert(index, value);
        }
        public int Add(LargeData value) {
            return base.List.Add(value);
        }
        public void Remove(LargeData value) {
            base.List.Remove(value);
        }
        /// <summary>
        /// The getter's cast throws InvalidCastException for any stored item that is not LargeData.
        /// </summary>
        public LargeData this[int index] {
            get {
                return ((LargeData)(base.List[index]));
            }
            set {
                base.List[index] = value;
            }
        }
        public int IndexOf(LargeData value) {
            return base.List.IndexOf(value);
        }
        public bool Contains(LargeData value) {
            return base.List.Contains(value);
        }
        #endregion

        /// <summary>
        /// Runs the base checks first, then throws ArgumentException for null or any non-LargeData
        /// value, since the is test is false for null.
        /// </summary>
        protected override void OnValidate(object value) {
            base.OnValidate(value);
            if (!(value is Ralnevio.Triceps.Core.Entities.LargeData)) {
                throw new System.ArgumentException("value should be LargeData for this collection", "value");
            }
        }
    }
}
