using System;
using System.Collections;
using Ralnevio.Jacar.Expressions.Evaluator;
using Ralnevio.Jacar.Expressions.Evaluator.Casters;


namespace Ralnevio.Jacar.Expressions.Evaluator
{
    /// <summary>
    /// Cast manager
    /// </summary>
    public class CastManager
    {
        /// <summary>
        /// Numeric primitives, char and string; each gets a same-type dummy caster and a caster to
        /// string.
        /// </summary>
        private static readonly Type[] _internalTypes = {
                                                            typeof( int ),
                                                            typeof( string ),
															typeof( float ),
															typeof( double ),
															typeof( short ),
															typeof( long ),
															typeof( uint ),
															typeof( ushort ),
															typeof( ulong ),
															typeof( char ),
															typeof( byte ),
															typeof( sbyte ),
															typeof( decimal )
														};

        /// <summary>
        /// Two-level table: source type maps to a Hashtable of result type to caster.
        /// </summary>
        private Hashtable _sourceTypeCasts;

        /// <summary>
        /// Cast manager constructor
        /// </summary>
        public CastManager()
        {
            _sourceTypeCasts = new Hashtable(15);
            RegisterCasts();
        }

        /// <summary>
        /// Register cast implementation 
        /// </summary>
        /// <param name="caster"> Cast implementation </param>
        public void RegisterCast(AbstractCaster caster)
        {
            if (caster == null)
                throw new ArgumentNullException("caster", "caster can't be null");

            Type sourceType = caster.SourceType;
            Type resultType = caster.ResultType;

            if (resultType == null)
				throw new ArgumentNullException( "resultType", "resultType can't be null" );

            if (sourceType == null)
				throw new ArgumentNullException( "sourceType", "sourceType can't be null" );

			// Registering the same source and result pair again replaces the earlier caster, so
			// later registrations win.
			RegisterCastInternal( sourceType, resultType, caster );
        }

        /// <summary>
        /// Internal cast registration
        /// </summary>
        /// <param name="sourceType"> Source type </param>
        /// <param name="resultType"> Result type </param>
        /// <param name="caster"> Cast implementation </param>
        private void RegisterCastInternal(Type sourceType, Type resultType, AbstractCaster caster)
        {
            // Creates the inner table on first use for this source type; the following null check
            // then never fires.
            if (_sourceTypeCasts[sourceType] == null)
                _sourceTypeCasts[sourceType] = new Hashtable(14);

			Hashtable resultHash;
			resultHash = (Hashtable)_sourceTypeCasts[sourceType];
			if (resultHash == null)
			{
				resultHash = new Hashtable(15);
				_sourceTypeCasts[sourceType] = resultHash;
			}
            resultHash[resultType] = caster;
        }
       
       
        /// <summary>
        /// To find caster between from and to types.
        /// </summary>
        /// <param name="fromType"> Type casted from </param>
        /// <param name="toType"> Type casted to </param>
        /// <returns> Caster or <c>null</c> if isn't any </returns>
        public AbstractCaster GetCaster(Type fromType, Type toType)
        {

            AbstractCaster caster = null;

            try
            {
                // Walks up the base types of fromType, stopping before Object, so the first match
                // on the most derived type wins. A null fromType ends the walk through the catch
                // below and returns null.
                for ( Type currentType = fromType; (caster == null) && (currentType != typeof(Object)); currentType = currentType.BaseType)
                {
                    Hashtable resultHash = (Hashtable)_sourceTypeCasts[currentType];
                    if (resultHash != null)
                        caster = (AbstractCaster)resultHash[toType];
                }
            }
            catch (Exception)
            {
            }

            return caster; 
        }

        private void RegisterCasts()
        {
            // Casts from and to enum have cast cost 0
            RegisterCast(new CasterBase(typeof(Enum), typeof(int), CastCost.None));
            // Enum is registered under the base type Enum, so any enum finds it through the base
            // type walk in GetCaster.
            RegisterCast(new CasterBase(typeof(int), typeof(Enum), CastCost.None));

            // From DateTime casting cost set to SemanticLost
            RegisterCast(new CasterBase(typeof(DateTime), typeof(string), CastCost.SemanticLost));
            RegisterCast(new CasterBase(typeof(string), typeof(DateTime), CastCost.SemanticAndPrecisionLost));

            // internalType(s) -> byte
            // Register casts from and to byte.
            foreach(Type type in _internalTypes)
            {
                // direct cast from byte to sbyte is possible
                if (type == typeof(sbyte))
                {
                    // Only byte to sbyte is registered for sbyte here; sbyte to byte is left to
                    // the sbyte loop below.
                    RegisterCast(new CasterBase(typeof(byte), type, CastCost.PrecisionLost));
                    continue;
                }

                RegisterCast(new CasterBase(type, typeof(byte), CastCost.PrecisionLost));
                // Byte to int and to string registered here at cost None are replaced later by the
                // int and string loops.
                RegisterCast(new CasterBase(typeof(byte), type, CastCost.None));
            }

			// internalType(s) -> int
			// Register casts from and to int.
			foreach(Type type in _internalTypes)
			{
				// Registers every int to T at PrecisionLost first; the lines below overwrite the
				// entry with a different cost for char and for the wider types.
				RegisterCast(new CasterBase(typeof(int), type, CastCost.PrecisionLost));
				
				// with char casting cost is higher
				if (type == typeof(char))
					RegisterCast(new CasterBase(typeof(int), type, CastCost.SemanticAndPrecisionLost));
				else
					// These types are compatible with integer
					// broader then or equal in size
					if ((type == typeof(long)) || 
						(type == typeof(float))||
						(type == typeof(double)) ||
						(type == typeof(decimal)) )
						RegisterCast(new CasterBase(typeof(int), type, CastCost.None));
			}
			
			// internalType(s) -> short
			// Register casts from and to short.
			foreach(Type type in _internalTypes)
			{
				RegisterCast(new CasterBase(typeof(short), type, CastCost.PrecisionLost));
				
				// with char casting cost is higher
				if (type == typeof(char))
					RegisterCast(new CasterBase(typeof(short), type, CastCost.SemanticAndPrecisionLost));
				else
					// These types are compatible with short
					// broader then or equal in size
					if ((type == typeof(long)) || 
						(type == typeof(float))||
						(type == typeof(double)) ||
						(type == typeof(decimal)) )
						RegisterCast(new CasterBase(typeof(short), type, CastCost.None));
			}
			
			// internalType(s) -> long
			// Register casts from and to long.
			foreach(Type type in _internalTypes)
			{
				// Long to int is PrecisionLost here; only float, double and decimal are
				// overwritten to None.
				RegisterCast(new CasterBase(typeof(long), type, CastCost.PrecisionLost));
				
				// with char casting cost is higher
				if (type == typeof(char))
					RegisterCast(new CasterBase(typeof(long), type, CastCost.SemanticAndPrecisionLost));
				else
					// These types are compatible with int64
					// broader then or equal in size
					if ((type == typeof(float))||
						(type == typeof(double)) ||
						(type == typeof(decimal)) )
						RegisterCast(new CasterBase(typeof(long), type, CastCost.None));
			}

			// internalType(s) -> uint
			// Register casts from and to uint.
			foreach(Type type in _internalTypes)
			{
				// Order matters in every loop: the default registration must come before the
				// overriding one.
				RegisterCast(new CasterBase(typeof(uint), type, CastCost.PrecisionLost));
				
				// with char casting cost is higher
				if (type == typeof(char))
					RegisterCast(new CasterBase(typeof(uint), type, CastCost.SemanticAndPrecisionLost));
				else
					// These types are compatible with uint
					// broader then or equal in size
					if ((type == typeof(long)) || 
						(type == typeof(ulong))||
						(type == typeof(float)) ||
						(type == typeof(double)) ||
						(type == typeof(decimal)) )
						RegisterCast(new CasterBase(typeof(uint), type, CastCost.None));
			}

			// internalType(s) -> ushort
			// Register casts from and to ushort.
			foreach(Type type in _internalTypes)
			{
				RegisterCast(new CasterBase(typeof(ushort), type, CastCost.PrecisionLost));
				
				// with char casting cost is higher
				if (type == typeof(char))
					RegisterCast(new CasterBase(typeof(ushort), type, CastCost.SemanticAndPrecisionLost));
				else
					// These types are compatible with ushort
					// broader then or equal in size
					if ((type == typeof(long)) || 
						(type == typeof(ulong))||
						(type == typeof(uint))||
						(type == typeof(ulong))||
						(type == typeof(float)) ||
						(type == typeof(double)) ||
						(type == typeof(decimal)) )
						RegisterCast(new CasterBase(typeof(ushort), type, CastCost.None));
			}

			// internalType(s) -> ulong
			// Register casts from and to ulong.
			foreach(Type type in _internalTypes)
			{
				RegisterCast(new CasterBase(typeof(ulong), type, CastCost.PrecisionLost));
				
				// with char casting cost is higher
				if (type == typeof(char))
					RegisterCast(new CasterBase(typeof(ulong), type, CastCost.SemanticAndPrecisionLost));
				else
					// These types are compatible with ulong
					// broader then or equal in size
					if ((type == typeof(float)) ||
						(type == typeof(double)) ||
						(type == typeof(decimal)) )
						RegisterCast(new CasterBase(typeof(ulong), type, CastCost.None));
			}
			
			// internalType(s) -> char
			// Register casts from and to char.
			foreach(Type type in _internalTypes)
			{
				// char is not compatible with other types
				RegisterCast(new CasterBase(typeof(char), type, CastCost.SemanticAndPrecisionLost));
				
				// This check has no effect on the registrations; every char cast keeps
				// SemanticAndPrecisionLost until the string loop overwrites char to string.
				if ((type == typeof(float)) ||
					(type == typeof(double)) ||
					(type == typeof(decimal)) )
				{
					continue;
				}
			}

			// internalType(s) -> sbyte
			// Register casts from and to sbyte.
			foreach(Type type in _internalTypes)
			{
				// The default for sbyte is None, and the narrowing or unsigned targets are then
				// raised to PrecisionLost.
				RegisterCast(new CasterBase(typeof(sbyte), type, CastCost.None));
				
				// with char casting cost is higher
				if (type == typeof(char))
					RegisterCast(new CasterBase(typeof(sbyte), type, CastCost.SemanticAndPrecisionLost));
				else
					if ((type == typeof(uint)) || 
						(type == typeof(ushort))||
						(type == typeof(ulong)) ||
						(type == typeof(byte)) )
						RegisterCast(new CasterBase(typeof(sbyte), type, CastCost.PrecisionLost));
			}
			
			// internalType(s) -> float
			// Register casts from and to float.
			foreach(Type type in _internalTypes)
			{
				RegisterCast(new CasterBase(typeof(float), type, CastCost.PrecisionLost));
				
				// Char keeps the PrecisionLost cost set just above.
				if (type == typeof(char))
				{
					continue;
				}
				else
					// These types are compatible with float
					// broader then or equal in size
					if ((type == typeof(double)) ||
						(type == typeof(decimal)) )
						RegisterCast(new CasterBase(typeof(float), type, CastCost.None));
			}

			// internalType(s) -> double
			// Register casts from and to double.
			foreach(Type type in _internalTypes)
			{
				RegisterCast(new CasterBase(typeof(double), type, CastCost.PrecisionLost));
				
				if (type == typeof(char))
				{
					continue;
				}
				else
					// These types are compatible with double
					// broader then or equal in size
					if ((type == typeof(double)) ||
						(type == typeof(decimal)) )
						RegisterCast(new CasterBase(typeof(double), type, CastCost.None));
			}

			// internalType(s) -> decimal
			// Register casts from and to decimal.
			foreach(Type type in _internalTypes)
			{
				// Every decimal cast stays PrecisionLost, including decimal to decimal until the
				// dummy caster overwrites it.
				RegisterCast(new CasterBase(typeof(decimal), type, CastCost.PrecisionLost));
				
				if (type == typeof(char))
				{
					continue;
				}
				else
					if (type == typeof(decimal) )
						continue;
			}

			// internalType(s) -> string
			// Register casts from any primitive to string
			// With semantic lost in any case.
			foreach(Type type in _internalTypes)
				RegisterCast(new CasterBase(type, typeof(string), CastCost.SemanticLost));

			// bool -> string
			RegisterCast(new CasterBase(typeof(bool), typeof(string), CastCost.SemanticLost));
            
            // Dummy implementations for primitives
            foreach(Type type in _internalTypes)
                RegisterDummyCast(type);

            RegisterDummyCast(typeof(bool));
            RegisterDummyCast(typeof(DateTime));
        }

        /// <summary>
        /// Register cast for casting objects of the same type
        /// </summary>
        /// <param name="objectType">Object type</param>
        public void RegisterDummyCast(Type objectType)
        {
            if (objectType == null)
                throw new ArgumentNullException("objectType", "objectType can't be null");
                      
            // Self-casts go through RegisterCastInternal directly because a DummyCaster carries
            // its own source and result type.
            RegisterCastInternal( objectType, objectType, new DummyCaster( objectType ) );
        }
        
        /// <summary>
        /// Chooses the cheapest caster from fromType to any type in toTypes, returning null if none
        /// exists. The order of toTypes decides ties, since only a strictly lower cost replaces the
        /// current pick.
        /// </summary>
        public AbstractCaster GetShortestCaster(Type fromType, ArrayList toTypes)
        {

            // A supported type needs no conversion and takes priority over everything else.
            if (toTypes.Contains(fromType))
                return new DummyCaster( fromType );

            AbstractCaster result = null;
            AbstractCaster castToType;

            foreach(Type toType in toTypes)
            {
                // if fromType is not a value type and is castable
                // to toType then make DummyCaster
                if ( !toType.IsValueType && toType.IsAssignableFrom(fromType) )
                    return new DummyCaster(fromType);
                    
                castToType = GetCaster(fromType, toType);
                
                // if no cast to toType found move to next type
                if (castToType == null) continue;
                // save cast to toType, if there is no cast to another toType yet
                
                if (result == null)
                {
                    // The first caster found is kept even at cost zero; the early exit only fires
                    // once a second one is found.
                    result = castToType; 
                }
                else 
                {
                    // check whether new castToType has lower cast cost
                    // if true then replace result with castToType
                    if ( castToType.CastCost < result.CastCost )
                        result = castToType;

                    // zero cost is minimal so there is no chance to find 
                    // more acceptable cast
                    if ( castToType.CastCost == 0 )
                        return result;
                }
            }

            return result;
        }
    }
}
