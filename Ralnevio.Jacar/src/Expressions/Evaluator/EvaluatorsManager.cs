/*
 * Keeps the evaluators used for expression evaluation: one evaluator per operand type, a table
 * listing which operand types can perform each operation, and a cache of evaluations keyed by left
 * type, right type and operation. The constructor first registers the built-in evaluators and then
 * seeds the cache with cross-type evaluations for dates and time spans. Evaluator.Prepare reads
 * that cache before it tries any casts.
 */
using System;
using System.Collections;

using Ralnevio.Jacar.Expressions.Evaluator.Evaluators;


namespace Ralnevio.Jacar.Expressions.Evaluator
{
    public class EvaluatorsManager
    {
        /// <summary>
        /// Maps an operand type to its evaluator. The first registration for a type wins.
        /// </summary>
        private Hashtable _evaluators;
        /// <summary>
        /// Maps each operation to an ArrayList of operand types in registration order. The order
        /// matters because GetShortestCaster keeps the earlier type when two casts have equal cost.
        /// </summary>
        private Hashtable _operationTypes;
        private EvaluatorsCache _cache;
        
        public EvaluatorsManager()
        {
            _evaluators = new Hashtable(15);
            _operationTypes = new Hashtable(Enum.GetValues(typeof(Operation)).GetLength(0));
            _cache = new EvaluatorsCache();
            
            RegisterEvaluators();
            RegisterEvaluations();
        }

        private void RegisterEvaluations()
        {
            // DateTime <-> Timespan
            IEvaluator ev = new DateTimeTimeSpanEvaluator();
            
            // DateTime with TimeSpan is registered straight into the cache for each supported
            // operation, so these operand pairs are evaluated without any cast chains.
            foreach (Operation op in ev.GetSupportedOperations())
                _cache.RegisterEvaluation( typeof(DateTime), typeof(TimeSpan), op, ev);
            
            
            // DateTime -> Int32
            ev = new DateTimeInt32Evaluator();
            foreach (Operation op in ev.GetSupportedOperations())
                _cache.RegisterEvaluation( typeof(DateTime), typeof(Int32), op, ev);


			// TimeSpans
			ICrossTypeEvaluator tse = new TimeSpanEvaluator();
			// The time span evaluator is cached once per operation for each right-hand type it
			// declares for that operation, in addition to its registration as a plain evaluator.
			foreach( Operation op in tse.GetSupportedOperations() )
				foreach( Type rightType in tse.GetRightType(op) )
					_cache.RegisterEvaluation(
						tse.OperandsType, 
						rightType, 
						op, 
						tse );
        }


        /// <summary>
        /// Returns false and changes nothing when the type already has an evaluator. A duplicate
        /// therefore never adds its operations to the operation table.
        /// </summary>
        public bool RegisterEvaluator(IEvaluator evaluator)
        {
            Type operandsType = evaluator.OperandsType;

            if (_evaluators.ContainsKey( operandsType ))
                return false;

            _evaluators.Add( operandsType, evaluator );

            foreach (Operation operation in evaluator.GetSupportedOperations())
            {
                if (_operationTypes[operation] == null)
                    _operationTypes[operation] = new ArrayList();

                ((ArrayList)_operationTypes[operation]).Add(operandsType);
            }

            return true;
        }
        
        public IEvaluator GetEvaluator( Type operandsType )
        {
            IEvaluator evaluator = null;
		
            // Walks up the base types, so an evaluator registered for a base type also serves
            // derived types. The walk stops before object and returns null when nothing matches.
            for ( Type ot = operandsType; ( evaluator == null ) && ( ot != typeof(Object) ); ot = ot.BaseType )
            {
                evaluator = (IEvaluator)_evaluators[ot];
            }
		
            return evaluator;
        }
        
        private void RegisterEvaluators()
        {
            RegisterEvaluator(new IntEvaluator());
            RegisterEvaluator(new StringEvaluator());
            RegisterEvaluator(new FloatEvaluator());
            RegisterEvaluator(new DoubleEvaluator());
            RegisterEvaluator(new TimeSpanEvaluator());
            RegisterEvaluator(new ByteEvaluator());
            RegisterEvaluator(new CharEvaluator());
            RegisterEvaluator(new DateTimeEvaluator());
            RegisterEvaluator(new DecimalEvaluator());
            RegisterEvaluator(new SByteEvaluator());
            RegisterEvaluator(new ShortEvaluator());
            RegisterEvaluator(new UInt16Evaluator());
            RegisterEvaluator(new UInt32Evaluator());
            RegisterEvaluator(new UInt64Evaluator());
            RegisterEvaluator(new LongEvaluator());
            RegisterEvaluator(new BoolEvaluator());
 			RegisterEvaluator(new GuidEvaluator());
            RegisterEvaluator(new EntityIDEvaluator());
        
     }
     
	public EvaluatorsCache Cache
	{
		get { return _cache;}
	}
    
    public ArrayList GetOperationSupportedTypes(Operation operation)
    {
        // Returns null when no registered evaluator supports the operation, which Prepare reports
        // as an error.
        return _operationTypes[operation] as ArrayList;
    }

    }
}
