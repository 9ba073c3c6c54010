/*
 * Builds a cached vehicle-to-text formatter from an XML display-presenter collection kept in
 * large-data storage under a session-specific key. The first read of GetVehicleString fetches and
 * deserializes the XML, parses the Vehicle entry's result expression, and stores a delegate that
 * evaluates it for each vehicle. If that load leaves no delegate, the failure is remembered and
 * later reads return null without going back to storage. Assigning the property or calling
 * SaveXmlToLargeData clears that memory, so the next read loads again.
 */
using Ralnevio.Common;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;
using Ralnevio.Models.UIModels;
using Ralnevio.Models.XmlModels;
using Ralnevio.Triceps.Core.DBHelpers;
using Ralnevio.Triceps.Core.Entities;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

#nullable enable
namespace Ralnevio.Triceps.Core.EntityFormats
{
    public class EntityToString
    {
        private static Func<object, string>? _getVehicleString = null;
        /// <summary>
        /// Set after a load attempt still leaves the delegate null; it stops every later getter
        /// call from repeating the storage read until the setter resets it.
        /// </summary>
        private static bool _isFirstTryToReadDBFailed = false;

        /// <summary>
        /// The key includes the current session, so each session reads and writes its own entry; it
        /// is null when there is no default helper or its session is null.
        /// </summary>
        private static string? _LDID => LargeDataHelper.DefaultLargeDataHelper?.Session is not null
            ? $"FullName_Formats_{LargeDataHelper.DefaultLargeDataHelper.Session}"
            : null;

        public static Func<object, string>? GetVehicleString
        {
            get
            {
                if (_getVehicleString is null && !_isFirstTryToReadDBFailed)
                {
                    ReadFunctionsFromLargeData();
                    // ReadFunctionsFromLargeData assigns through the setter, which clears the
                    // flag, so the outcome must be recorded here, after the call returns.
                    _isFirstTryToReadDBFailed = _getVehicleString is null;
                }
                return _getVehicleString;
            }
            set
            {
                _getVehicleString = value;
                _isFirstTryToReadDBFailed = false;
            }
        }

        /// <summary>
        /// Parse the XmlString to the collection
        /// </summary>
        /// <param name="xmlEntityDisplayPresenterCollection">Xml string</param>
        /// <returns>null if the xml is invalide</returns>
        public static EntityDisplayPresenterCollection? ParseXml(string xmlEntityDisplayPresenterCollection)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(EntityDisplayPresenterCollection));
            try
            {
                using StringReader reader = new StringReader(xmlEntityDisplayPresenterCollection);
                using XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
                // A root of another type becomes null through "as"; malformed XML or any DTD,
                // which is prohibited, throws and is turned into null by the catch.
                return serializer.Deserialize(xmlReader) as EntityDisplayPresenterCollection;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Get an collection from the Large data
        /// </summary>
        public static EntityDisplayPresenterCollection? GetCollectionFromLargeData()
        {
            if (LargeDataHelper.DefaultLargeDataHelper is null)
            {
                throw new InvalidOperationException($"EntityToString.GetCollectionFromLargeData : " +
                    $"{nameof(LargeDataHelper)}.{nameof(LargeDataHelper.DefaultLargeDataHelper)} was not defined");
            }
            try
            {
                var xmlEntityDisplayPresenterCollection = LargeDataHelper.DefaultLargeDataHelper.GetData(_LDID);
                // A missing entry and unparsable XML both yield null rather than an exception;
                // only failures from GetData reach the catch and are wrapped.
                return xmlEntityDisplayPresenterCollection is not null ? ParseXml(xmlEntityDisplayPresenterCollection) : null;
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("EntityToString.GetCollectionFromLargeData : cannot parse XML from DB", e);
            }
        }

        static void ReadFunctionsFromLargeData()
        {
            try
            {
                var collection = GetCollectionFromLargeData();
                // A null collection, a missing Vehicle entry or a bad expression throws here or on
                // the next line, and the catch below leaves the delegate null.
                var expressionString = collection![EntityTypes.Vehicle].ResultExpression;
                var vehicleExpression = Expression.Parse(expressionString);
                GetVehicleString = (vehicle) =>
                {
                    var v = (VehicleBase)vehicle;
                    // The delegate changes the vehicle passed in: a null model or vendor is
                    // replaced by a new instance in the vehicle's own domain, and that replacement
                    // stays on the object after the call.
                    if (v.VehicleModel is null)
                    {
                        v.VehicleModel = new VehicleModel(v.EntityDomain);
                    }

                    if (v.Vendor is null)
                    {
                        v.Vendor = new VehicleVendor(v.EntityDomain);
                    }

                    return EvaluateAndFormat(v, vehicleExpression);
                };
            }
            catch (Exception)
            {
                // Written to the field rather than the property, so the flag is not reset; the
                // getter then marks the load as failed.
                _getVehicleString = null;
            }
        }

        /// <summary>
        /// Null when the expression evaluates to null; otherwise the text goes through
        /// RemoveEmptyCommas with ", " and then UpFirstLetter.
        /// </summary>
        public static string? EvaluateAndFormat(EntityBase entity, Expression expression) => 
            expression.Evaluate(entity, null)?.ToString().RemoveEmptyCommas(", ").UpFirstLetter();

        /// <summary>
        /// Save Xml into large Data
        /// </summary>
        public static void SaveXmlToLargeData(string xmlEntityDisplayPresenterCollection)
        {
            if (LargeDataHelper.DefaultLargeDataHelper is null)
            {
                throw new InvalidOperationException($"EntityToString.SaveXmlToLargeData : {nameof(LargeDataHelper)}.{nameof(LargeDataHelper.DefaultLargeDataHelper)} was not defined");
            }

            LargeDataHelper.DefaultLargeDataHelper.SaveData(_LDID, xmlEntityDisplayPresenterCollection);
            // Clearing through the setter also resets the failure flag, so the next getter call
            // reads the XML just saved.
            GetVehicleString = null;
        }
    }
}
