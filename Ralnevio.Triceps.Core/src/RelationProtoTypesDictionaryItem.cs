/*
 * Holder that pairs a target type and its name with a RelationProtoTypeCollection. The type and
 * the name are fixed at construction, and callers fill the collection through ProtoTypes.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities {
    public class RelationProtoTypesDictionaryItem {

        private Type            _toType;
        private string           _toTypeName;
        /// <summary>
        /// Created with the item, so ProtoTypes is never null and always returns this same
        /// instance; callers change its contents in place.
        /// </summary>
        private RelationProtoTypeCollection    _protoTypes = new RelationProtoTypeCollection();

        public RelationProtoTypesDictionaryItem(Type toType, string toTypeName) {
            _toType = toType;
            _toTypeName = toTypeName;
        }

        public Type ToType {
            get { return _toType; }
        }

        public string ToTypeName {
            get { return _toTypeName; }
        }

        public RelationProtoTypeCollection ProtoTypes {
            get { return _protoTypes; }
        }

    }
}
