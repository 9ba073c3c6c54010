using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Applicability filter of the service station: a tree of <see cref="FilterGroupExpression"/>
	/// groups, each holding <see cref="FilterGroupItemExpression"/> conditions.
	/// </summary>
	[EntityReplication(56)]
	[EntityDescription("СТО")]
	public class Filter : EntitySecureBase
	{
		protected Filter()
		{
		}

		public Filter(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		/// <summary>
		/// Loads the groups and group items of this filter and gives every group its own items,
		/// so the groups' Items collections are filled in one pass.
		/// </summary>
		public void InitializeGroupItems()
		{
			FilterGroupItemExpressionCollection items = new FilterGroupItemExpressionCollection();
			FilterGroupExpressionCollection groups = new FilterGroupExpressionCollection();

			// An unsaved filter has nothing stored yet.
			if (!ID.IsNull)
			{
				Condition groupCondition = new Condition(
					Expression.Equal(Expression.Property("Filter"), Expression.Constant(this)));
				groups = (FilterGroupExpressionCollection)EntityDomain.List(
					typeof(FilterGroupExpression), "Condition", groupCondition);

				Condition itemCondition = new Condition(
					Expression.Equal(Expression.Property("Filter"), Expression.Constant(this)));
				items = (FilterGroupItemExpressionCollection)EntityDomain.List(
					typeof(FilterGroupItemExpression), "Condition", itemCondition);
			}

			foreach (FilterGroupExpression group in groups)
			{
				FilterGroupItemExpressionCollection groupItems = new FilterGroupItemExpressionCollection();
				foreach (FilterGroupItemExpression item in items)
				{
					if (item.GroupID == group.ID)
						groupItems.Add(item);
				}
				group.SetGroupItems(groupItems);
			}
		}
	}
}
