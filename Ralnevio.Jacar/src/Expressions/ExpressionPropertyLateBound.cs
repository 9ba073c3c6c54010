using System;
using System.Collections;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions.Evaluator;

namespace Ralnevio.Jacar.Expressions
{
	/// <summary>
	/// Представление выражения для вычисления значения с разыменованием на основе названия свойства,
	/// осуществляемого на основе существующего дескриптора
	/// </summary>
	[Serializable]
	public class ExpressionPropertyLateBound : Expression
	{
		private readonly string _name;
		private readonly Expression _baseExpression;
		[NonSerialized]
		private Hashtable _bindingResults = new Hashtable();

		/// <summary>
		/// Конструктор
		/// </summary>
		public ExpressionPropertyLateBound(string name)
		{
			_name = name;
		}

		/// <summary>
		/// Конструктор
		/// </summary>
		public ExpressionPropertyLateBound(Expression baseExpression, string name)
		{
			_name = name;
			_baseExpression = baseExpression;
		}


		/// <inheritdoc/>
		public override object AcceptVisitor(IExpressionVisitor visitor)
		{
			return visitor.Visit(this);
		}

		/// <inheritdoc/>
		public override object Evaluate(object rootObject, object hint)
		{
			var root = rootObject;
			// With a base expression the property is read from its result; otherwise it is read
			// from the root object itself.
			if (_baseExpression != null) root = _baseExpression.Evaluate(rootObject, hint);
			if (root == null) return null;

			ErrorObject bindingError;
			var descriptor = GetDescriptor(root.GetType(), out bindingError);
			// A failed lookup returns the cached error value instead of throwing, so callers see
			// "not available" per item.
			if (descriptor == null) return bindingError;

			return descriptor.GetValue(root);
		}

		/// <summary>
		/// Получает дескриптор свойства
		/// </summary>
		/// <param name="type">Тип объекта, для которого разыменовывается свойство</param>
		/// <param name="bindingError">Результат кэшированной ошибки разыменования свойства</param>
		/// <returns>Результат поиска дескриптора из кеша</returns>
		private EntityPropertyDescriptor GetDescriptor(Type type, out ErrorObject bindingError)
		{
			// The cache holds either a descriptor or an ErrorObject per type, so at most one of
			// these two casts succeeds.
			var descriptor = BindingResults[type] as EntityPropertyDescriptor;
			bindingError = BindingResults[type] as ErrorObject;

			if (bindingError != null) return null;

			if (descriptor == null)
			{
				descriptor = EntityDescriptor.GetDescriptor(type).GetProperty(_name);
				// Failures are cached too, so a type lacking the property is searched only once.
				if (descriptor == null) BindingResults[type] = new ErrorObject("Н/Д");
				else BindingResults[type] = descriptor;
			}

			return descriptor;
		}

		/// <summary>
		/// База для разыменования. Если база отсутствует, разыменование ведется от корневого объекта
		/// </summary>
		public Expression BaseExpression
		{
			get { return _baseExpression; }
		}

		/// <summary>
		/// Название разыменовываемого свойства
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Действительные дескрипторы, которые уже успели быть разыменованы
		/// </summary>
		public EntityPropertyDescriptorCollection ValidProperties
		{
			get
			{
				var result = new EntityPropertyDescriptorCollection();
				foreach (var prop in BindingResults.Values)
				{
				    var descriptor = prop as EntityPropertyDescriptor;
					if (descriptor != null) result.Add(descriptor);
				}
				return result;
			}
		}

		private Hashtable BindingResults
		{
			get
			{
				// The cache is not serialized, so after deserialization it is null and gets
				// rebuilt here on first use.
				if (_bindingResults == null) _bindingResults = new Hashtable();
				return _bindingResults;
			}
		}


		/// <inheritdoc/>
		public override Expression CreateCopy()
		{
			// The copy starts with an empty cache and gets its own copy of the base expression.
			return new ExpressionPropertyLateBound(BaseExpression == null ? null : BaseExpression.CreateCopy(), Name);
		}

		/// <inheritdoc/>
		public override Type GetResultType(Type rootType)
		{
			ErrorObject error;
			var type = _baseExpression != null ? _baseExpression.GetResultType(rootType) : rootType;
			if (type == null) return typeof (object);
			var descriptor = GetDescriptor(type, out error);
			// An unresolved property reports object, matching the untyped error value Evaluate
			// returns.
			if (descriptor == null) return typeof (object);
			return descriptor.PropertyType;
		}

		/// <inheritdoc/>
		public override bool Equals(Expression other)
		{
			var op = other as ExpressionPropertyLateBound;
			if (op == null || op.GetType() != GetType()) return false;

			if (op.Name != Name) return false;

			// Two nodes without a base both read from the root, so equal names make them equal.
			if (BaseExpression == null && op.BaseExpression == null) return true;
			if (BaseExpression == null || op.BaseExpression == null) return false;

			return BaseExpression.Equals(op.BaseExpression);
		}
	}
}
