/*
 * Evaluates a binary operation on two operands of arbitrary types. For each combination of left
 * type, right type and operation it picks a pair of cast chains that bring both operands to one
 * type a registered evaluator supports, then runs that evaluator. Prepare makes the choice from
 * the cast costs in CastManager and the operation table in EvaluatorsManager. It stores the result
 * as an Evaluation in the manager's cache, so later calls with the same types skip the search.
 * Evaluate and GetResultType both go through Prepare, and failures are returned as ErrorObject
 * values rather than thrown.
 */
using System;
using System.Diagnostics;
using System.Collections;

using Ralnevio.Jacar.Expressions.Evaluator.Casters;
using Ralnevio.Jacar.Expressions.Evaluator.Evaluators;


namespace Ralnevio.Jacar.Expressions.Evaluator
{
    public class Evaluator
    {
       
        
        /// <summary>
        /// Owns the cast table that Prepare searches. Callers can add casters through Casts, but
        /// new casters only affect type pairs that have not been cached yet, because Prepare
        /// returns cached entries first.
        /// </summary>
        private CastManager _castManager;
        
        /// <summary>
        /// Holds the evaluator for each operand type, the table of types per operation, and the
        /// evaluation cache.
        /// </summary>
        private EvaluatorsManager _evalManager;
        
       
        public Evaluator()
        {
            _castManager = new CastManager();    
            _evalManager = new EvaluatorsManager();
        }
        
        public CastManager Casts
        {
            get { return _castManager; }
        }
        
        public EvaluatorsManager Evaluators
        {
            get { return _evalManager; }
        }
        
        /// <summary>
        /// Null operands short-circuit. A comparison orders null before any value (0 when both are
        /// null); every other operation yields null.
        /// </summary>
        public object Evaluate(object leftOperand, object rightOperand, Operation operation)
        {
            
            IEvaluator evaluator = null;
            CastingSequence leftSeq = null;
            CastingSequence rightSeq = null;
            ErrorObject error = null;
            
            // Worked values for a comparison: null against 5 gives 0 - 1 = -1, 5 against null
            // gives 1, and two nulls give 0.
            if (leftOperand == null || rightOperand == null)
            {
                if (operation == Operation.Compare)
                    return (leftOperand == null ? 0 : 1) - (rightOperand == null ? 0 : 1);
                else
                    return null;
            }
            
            // An ErrorObject produced by an earlier evaluation is passed through unchanged, with
            // the left operand checked first, so an error propagates up a nested expression.
            if (leftOperand is ErrorObject)
                return leftOperand;
            if (rightOperand is ErrorObject)
                return rightOperand;

            // Entities are compared by their identity.
            if (leftOperand is Ralnevio.Jacar.Entity.IEntity)
                leftOperand = ((Ralnevio.Jacar.Entity.IEntity)leftOperand).ID;
            if (rightOperand is Ralnevio.Jacar.Entity.IEntity)
                rightOperand = ((Ralnevio.Jacar.Entity.IEntity)rightOperand).ID;
                                    
            // Prepare works on runtime types taken after the entity replacement, so entities are
            // matched by the type of their ID.
            Prepare( leftOperand.GetType(), rightOperand.GetType(), operation,
                        out leftSeq, out rightSeq, out evaluator, out error);
                
            // Every path through Prepare sets exactly one of evaluator and error; on a cache hit
            // it also leaves both sequences null.
            Debug.Assert((evaluator == null) ^ (error == null), "Evaluator is null without error!");
       
            // The sequences are only set when Prepare built a new evaluation during this call. On
            // a cache hit, the cached Evaluation does its own casting, so the operands pass
            // through here unchanged.
            if (leftSeq != null)
                leftOperand = leftSeq.Cast(leftOperand);
                
            if (rightSeq != null)
                rightOperand = rightSeq.Cast(rightOperand);
       
            // After a fresh build this is the plain evaluator for the common type. After a cache
            // hit it is the stored Evaluation, or a cross-type evaluator that EvaluatorsManager
            // put in the cache.
            if (evaluator != null)
                return evaluator.Evaluate(leftOperand, rightOperand, operation);
            else
                return error;            
        }

		/// <summary>
		/// Reports the type an operation would produce, without evaluating anything. It runs the
		/// same Prepare as Evaluate, so it also fills the cache.
		/// </summary>
		public Type GetResultType(Type leftType, Type rightType, Operation operation)
		{
            IEvaluator evaluator = null;
            CastingSequence leftSeq = null;
            CastingSequence rightSeq = null;
            ErrorObject error = null;

            Prepare( leftType, rightType, operation, out leftSeq, out rightSeq, out evaluator, out error );

            // A cached Evaluation answers from its casters' result types, while a freshly found
            // evaluator receives the original operand types. When no evaluator is found the result
            // is typeof(ErrorObject).
            if (evaluator != null)
                return evaluator.GetResultType(leftType, rightType, operation);
            else
                return error == null ? typeof(object) : error.GetType();
		}
        
        /// <summary>
        /// Spec. cache
        /// </summary>
        private void Prepare(Type leftType, Type rightType, 
                        Operation operation, 
                        out CastingSequence seqForLeftType, 
                        out CastingSequence seqForRightType,
                        out IEvaluator evaluator,
                        out ErrorObject errorObject)
        {
            // All four outputs are cleared first. C# requires out parameters to be assigned on
            // every early return, and callers test them for null.
            seqForLeftType = null;
            seqForRightType = null;
            evaluator = null;
            errorObject = null;
            
            // The cache is keyed by both types and the operation. It also holds the cross-type
            // evaluators that EvaluatorsManager.RegisterEvaluations registers, which are returned
            // here with no cast sequences.
            evaluator = _evalManager.Cache[leftType, rightType, operation];
            if (evaluator != null)
                return;

            AbstractCaster singleCaster = null;    

            // Lists the operand types whose registered evaluators support this operation, in
            // registration order. A null result means no evaluator supports the operation at all.
            ArrayList supportedTypes = _evalManager.GetOperationSupportedTypes(operation);
            if (supportedTypes == null)
            {
                errorObject = new ErrorObject("Requested operation does not support any type! EVALUATOR BUG!!");
                return;
            }
            
            // Gives the cheapest caster from the left type to any supported type, or null if there
            // is none. GetShortestCaster returns a DummyCaster when the type is itself supported
            // or assignable to a supported reference type.
            AbstractCaster castFromLeft = _castManager.GetShortestCaster(leftType, supportedTypes );
            
            // With equal types the right operand would fail the same lookup, so the method fails
            // early.
            if ( (leftType == rightType) && (castFromLeft == null))
            {
                errorObject = new ErrorObject("-= Невозможно преобразовать (ЛП)=-");
                return;
            }
            
            AbstractCaster castFromRight = _castManager.GetShortestCaster(rightType, supportedTypes );
            
            // If neither operand can reach any supported type, no pairing below can succeed.
            if ( (castFromLeft == null) && (castFromRight == null))
            {
                errorObject = new ErrorObject("-= Невозможно преобразовать (ПЛ)=-");
                return;
            }
            
            Type leftResultType, rightResultType;
            // castsFound records that one operand can be cast straight to the other operand's
            // type, which is itself supported, so the fallback branches are skipped.
            bool castsFound = false;
                

            // If one of operands can be casted to an other type
            if (supportedTypes.Contains(leftType))
            {
                // Check whether right type is castable to left type
                AbstractCaster rightToLeftTypeCaster = _castManager.GetCaster(rightType, leftType);
                
                // if true we haven't to cast the object of the left type,
                // because it's the right castable type
                if (rightToLeftTypeCaster != null)
                {
                    // The right operand is cast to the left type unless its own shortest caster is
                    // strictly cheaper. With equal costs, say 2 and 2, the conversion to the left
                    // type wins and the left operand is kept through a DummyCaster.
                    if ((castFromRight == null) ||
                        (!(castFromRight.CastCost < rightToLeftTypeCaster.CastCost)))
                    {
                        seqForRightType = new CastingSequence(rightToLeftTypeCaster);
                        seqForLeftType = new CastingSequence(new DummyCaster(leftType));

                        // Cast type -> Supported types is found for both operands
                        castsFound = true;
                    }
                }
            }

            // done the same for right one
            if (!castsFound && supportedTypes.Contains(rightType))
            {
                // The mirror case is tried only when the left-based pairing did not succeed. So
                // when both types are supported and each converts to the other, the right operand
                // is the one that gets converted.
                AbstractCaster leftToRightTypeCaster = _castManager.GetCaster(leftType, rightType);

                if (leftToRightTypeCaster != null)
                { 
                    // going to check their cast costs 
                    if ((castFromLeft == null) ||
                        (!(castFromLeft.CastCost < leftToRightTypeCaster.CastCost)))
                    {
                        seqForLeftType = new CastingSequence(leftToRightTypeCaster);
                        seqForRightType = new CastingSequence(new DummyCaster(rightType));

                        // Cast type -> Supported types is found for both operands
                        castsFound = true;
                    }
                }
            }


            // Fallback for when neither operand can simply take the other's supported type.
            if (!castsFound)
            {
                // If need 2 casts
                if (castFromLeft == null)
                {
                    // The left operand cannot reach a supported type by itself, so it is first
                    // cast to the right operand's type and then through the right operand's
                    // shortest caster. Both chains then end in the same type.
                    singleCaster = _castManager.GetCaster(leftType, rightType);
                    
                    if (singleCaster == null)
                    {
                        errorObject = new ErrorObject(String.Format("-= Невозможно преобразовать ({0}->{1})=-", 
                            leftType, rightType));
                        return;
                    }
                    else 
                    {
                        seqForLeftType = new CastingSequence(singleCaster, castFromRight);
                        seqForRightType = new CastingSequence(castFromRight);
                    }
                }
                else if (castFromRight == null)
                {
                    // Mirror of the branch above: the right operand goes through the left type and
                    // then through the left operand's shortest caster.
                    singleCaster = _castManager.GetCaster(rightType, leftType);
                    
                    if (singleCaster == null)
                    {
                        errorObject = new ErrorObject(String.Format("-= Невозможно преобразовать ({0}->{1})=-", 
                            rightType, leftType));
                        return;
                    }
                    else 
                    {
                        seqForLeftType = new CastingSequence(castFromLeft);
                        seqForRightType = new CastingSequence(singleCaster, castFromLeft);
                    }
                    
                }
                else 
                {
                    
                    // Both operands have their own shortest caster, so the next step compares the
                    // types those casters lead to.
                    leftResultType = castFromLeft.ResultType;
                    rightResultType = castFromRight.ResultType;

                    // A result type of object is replaced by the operand's own type, so the
                    // comparison below works on a concrete type.
                    if (leftResultType == typeof(object)) 
                        leftResultType = leftType;

                    if (rightResultType == typeof(object)) 
                        rightResultType = rightType;

                    // if the result types of two possible castings are the same
                    // it'll be better to cast this object 
                    if (leftResultType == rightResultType)
                    {
                        // Both casters lead to the same type, so each operand simply uses its own
                        // caster.
                        seqForLeftType = new CastingSequence(castFromLeft);
                        seqForRightType = new CastingSequence(castFromRight);
                    }
                    else 
                    {
                        AbstractCaster leftToRightCaster, rightToLeftCaster;
                    
                        // The targets differ, so the code tries routing one operand through the
                        // other operand's type.
                        leftToRightCaster = _castManager.GetCaster(leftType, rightType);
                        rightToLeftCaster = _castManager.GetCaster(rightType, leftType);
                        
                        // If neither type converts to the other, the two different targets can
                        // never meet.
                        if (leftToRightCaster == null && rightToLeftCaster == null)
                        {
                            errorObject = new ErrorObject("leftType and rightType uncastable to each other");
                            return;
                        }
                        
                        if ( leftToRightCaster == null )
                        {
                            seqForRightType = new CastingSequence(rightToLeftCaster, castFromLeft);
                            seqForLeftType = new CastingSequence(castFromLeft);
                        }
                        else if ( rightToLeftCaster == null )
                        {
                            seqForLeftType = new CastingSequence(leftToRightCaster, castFromRight);
                            seqForRightType = new CastingSequence(castFromRight);
                        }
                        else if (leftToRightCaster.CastCost + castFromRight.CastCost <=
                                rightToLeftCaster.CastCost + castFromLeft.CastCost )
                        {
                            // The total costs are compared: left-to-right plus the right caster
                            // against right-to-left plus the left caster. Ties favour converting
                            // the left operand; for example, 0+1 against 1+0 both give 1, so the
                            // left operand goes through the right type.
                            seqForLeftType = new CastingSequence(leftToRightCaster, castFromRight);
                            seqForRightType = new CastingSequence(castFromRight);                        
                        }
                        else 
                        {
                            seqForRightType = new CastingSequence(rightToLeftCaster, castFromLeft);
                            seqForLeftType = new CastingSequence(castFromLeft);
                        }
                    }
                }
            }

            // At this moment left and right casting sequences are ok
            if (seqForLeftType.ResultType != seqForRightType.ResultType)
            {
                // Every successful path reaches this check, and the two chains must end in one
                // type because a single evaluator receives both operands.
                errorObject = new ErrorObject("Types of operands after casts mismatch");
                return;
            }

            // The evaluator is looked up by the common type, walking up its base types until one
            // is found.
            evaluator = _evalManager.GetEvaluator(seqForLeftType.ResultType);

            if (evaluator == null)
            {
                errorObject = new ErrorObject(" No evaluator found for this expression");
                return;
            }

            // The cache keeps an Evaluation that wraps both chains and the evaluator. The current
            // caller still receives the plain evaluator plus the two sequences, while later calls
            // with the same three keys get the Evaluation back at the top of Prepare.
            _evalManager.Cache[leftType, rightType, operation] = new Evaluation(seqForLeftType, seqForRightType, evaluator);
        }   
    }
}
