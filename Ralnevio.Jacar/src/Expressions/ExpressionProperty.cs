/*
 * Wraps one fixed entity property descriptor as an expression node. Evaluating it reads that
 * property from the root object, and the result type is the descriptor's property type. Copies and
 * equality both work through that same descriptor.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Jacar.Expressions
{
	/// <summary>
	/// Представление выражения для вычисления значения, базирующегося на существующем дескрипторе свойства
	/// </summary>
	[Serializable]
	public class ExpressionProperty: Expression
	{
		private readonly EntityPropertyDescriptor _propertyDescriptor;

		/// <summary>
		/// Конструктор
		/// </summary>
		public ExpressionProperty(EntityPropertyDescriptor property)
		{
			_propertyDescriptor = property;
		}


		/// <inheritdoc/>
		public override object AcceptVisitor(IExpressionVisitor visitor)
		{
			return visitor.Visit(this);
		}

		/// <inheritdoc/>
		public override object Evaluate(object rootObject, object hint)
		{
			// A missing descriptor or a null root gives null instead of calling GetValue.
			if (_propertyDescriptor == null || rootObject == null) return null;
			return _propertyDescriptor.GetValue(rootObject);
		}

		/// <summary>
		/// Разыменовываемый дескриптор свойства
		/// </summary>
		public EntityPropertyDescriptor PropertyDescriptor
		{
			get { return _propertyDescriptor; }
		}

		/// <inheritdoc/>
		public override Expression CreateCopy()
		{
			// The copy holds the same descriptor instance, not a cloned one.
			return new ExpressionProperty(_propertyDescriptor);
		}

		/// <inheritdoc/>
		public override Type GetResultType(Type rootType)
		{
			// rootType is ignored, because the type comes from the descriptor alone.
			return _propertyDescriptor.PropertyType;
		}

		/// <inheritdoc/>
		public override bool Equals(Expression other)
		{
			var op = other as ExpressionProperty;
			// The runtime types must match exactly, so a subclass instance never equals a base
			// instance.
			if (op == null || op.GetType() != GetType()) return false;
			return op.PropertyDescriptor.Equals(PropertyDescriptor);
		}
	}
}
