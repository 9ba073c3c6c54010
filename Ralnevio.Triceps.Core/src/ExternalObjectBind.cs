/*
 * Records a link between an object in an external source, identified by source, type and ID
 * strings, and an internal object identified by a type name and a Guid. The properties are plain
 * stored values that raise PropertyChanged only when the new value differs. BindFullName builds a
 * readable label from them, using InternalType to choose which EntityDomain lookup turns
 * InternalUuid into a name.
 */
using System;
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using System.Xml.Serialization;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
    [EntityNonParameter,
     EntityDispositionSoftDelete,
     EntityReplication(1000),
     EntityCollection(typeof(ExternalObjectBindCollection))]
    public class ExternalObjectBind : EntitySecureBase
    {
        #region Fields

        private Guid _internalUuid;
        private string _externalSource = "";
        private string _externalType = "";
        private string _externalId = "";
        private string _internalType = "";

        #endregion

        #region Ctors

        public ExternalObjectBind(IEntityDomain entityDomain)
            : base(entityDomain)
        { }

        #endregion

        #region Properties

        /// <summary>
        /// ExternalSource, ExternalType and ExternalId together name the external object. Of all
        /// the properties, only ExternalId and InternalUuid carry the index attribute.
        /// </summary>
        [EntityDispositionLength(250), EntityDispositionNull(false), EntityPropertyVisibility(EntityPropertyVisibilityStyle.Data), EntityPropertyDefault(EntityPropertyDefaultStyle.Default)]
        public string ExternalSource
        {
            get { return _externalSource; }
            set
            {
                if (_externalSource == value)
                    return;
                _externalSource = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ExternalSource"));
            }
        }

        [EntityDispositionLength(250), EntityDispositionNull(false), EntityPropertyVisibility(EntityPropertyVisibilityStyle.Data), EntityPropertyDefault(EntityPropertyDefaultStyle.Default)]
        public string ExternalType
        {
            get { return _externalType; }
            set
            {
                if (_externalType == value)
                    return;
                _externalType = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ExternalType"));
            }
        }

        /// <summary>
        /// Идентификатор объекта во внешней системе
        /// </summary>
        [EntityDispositionLength(250), EntityDispositionNull(false), EntityPropertyVisibility(EntityPropertyVisibilityStyle.Data), EntityPropertyDefault(EntityPropertyDefaultStyle.Default), EntityDispositionIndex]
        public string ExternalId
        {
            get { return _externalId; }
            set
            {
                if (_externalId == value)
                    return;
                _externalId = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ExternalId"));
            }
        }

        [EntityDispositionLength(250), EntityPropertyVisibility(EntityPropertyVisibilityStyle.Data), EntityDispositionNull(false), EntityPropertyDefault(EntityPropertyDefaultStyle.Default)]
        public string InternalType
        {
            get { return _internalType; }
            set
            {
                if (_internalType == value)
                    return;
                _internalType = value;
                OnPropertyChanged(new PropertyChangedEventArgs("InternalType"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Data), EntityDispositionNull(false), EntityPropertyDefault(EntityPropertyDefaultStyle.Default), EntityDispositionIndex]
        public Guid InternalUuid
        {
            get { return _internalUuid; }
            set
            {
                if (_internalUuid == value)
                    return;
                _internalUuid = value;
                OnPropertyChanged(new PropertyChangedEventArgs("InternalUuid"));
            }
        }

        #endregion

        #region Dynamic Properties

        [EntityExclude]
        [MapIgnore]
        public string BindFullName
        {
            get
            {
                // The external part is always present, joined by single spaces: for example,
                // source A, type B and ID 7 give "A B 7".
                string result = ExternalSource + " " + ExternalType + " " + ExternalId;
                // With no InternalType, the label stops at the external part.
                if (!String.IsNullOrEmpty(InternalType))
                    switch (InternalType)
                    {
                        // Each known type name fetches the entity by InternalUuid and appends its
                        // Name after " <-> ". When the lookup returns null, nothing is appended
                        // and the label keeps only the external part.
                        case "ContractType":
                            ContractType ct = EntityDomain.GetContractType(InternalUuid);
                            if (ct != null)
                                result += " <-> " + ct.Name;
                            break;
                        // The stored type name Supplier is looked up as a ProductSupplier, so
                        // InternalType must hold this short name for a supplier's Name to appear.
                        case "Supplier":
                            ProductSupplier sup = EntityDomain.GetProductSupplier(InternalUuid);
                            if (sup != null)
                                result += " <-> " + sup.Name;
                            break;
                        case "ProductOrderSupplierStatus":
                            ProductOrderSupplierStatus status = EntityDomain.GetProductOrderSupplierStatus(InternalUuid);
                            if (status != null)
                                result += " <-> " + status.Name;
                            break;
                        // Any other type name is shown as it is, followed by the Guid, instead of
                        // a looked-up name: for example, InternalType Foo gives "A B 7 <-> Foo "
                        // followed by the Guid text.
                        default:
                            result += " <-> " + InternalType + " " + InternalUuid;
                            break;
                    }
                return result;
            }
        }

        #endregion
    }
}
