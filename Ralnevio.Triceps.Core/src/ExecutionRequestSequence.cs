/*
 * Entity that refers to one ExecutionRequest, kept as a cached object plus its EntityID. Reading
 * the object loads it lazily from the ID, and setting either side raises PropertyChanged under the
 * name ExecutionRequest.
 */
using Ralnevio.Jacar.Data;
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	[EntityNonParameter]
	[EntityReplication(2001)]
	public class ExecutionRequestSequence: TricepsEntityBase
	{
		#region " Construction "
		public ExecutionRequestSequence(IEntityDomain entityDomain): base (entityDomain){}
		#endregion

		private ExecutionRequest _executionRequest;
		private EntityID _executionRequestID = EntityID.Null;
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List|EntityPropertyVisibilityStyle.Grid|EntityPropertyVisibilityStyle.Detail)]
		[EntityDispositionNull(false)]
		[MapIgnore]
		public ExecutionRequest ExecutionRequest
		{
			get
			{
				// Loads through the domain's GetExecutionRequest instead of the generic GetEntity,
				// and only when nothing is cached and the ID is not null.
				if (_executionRequest == null && !_executionRequestID.IsNull)
					_executionRequest = EntityDomain.GetExecutionRequest(_executionRequestID);
				return _executionRequest;
			}
			set
			{
				// There is no clone check here: assigning an object whose ID equals the stored ID
				// while nothing is cached is always ignored.
				if (_executionRequest == value ||
					(_executionRequest == null && value != null && _executionRequestID == value.ID && !value.ID.IsNull))
				return;
				_executionRequest = value;
				if (_executionRequest != null) _executionRequestID = _executionRequest.ID;
				else _executionRequestID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("ExecutionRequest"));
			}
		}
		[EntityExclude]
		public EntityID ExecutionRequestID
		{
			get
			{
				if (_executionRequest != null) _executionRequestID = _executionRequest.ID;
				return _executionRequestID;
			}
			set
			{
				if (_executionRequestID == value) return;
				_executionRequestID = value;
				// Clearing the cache forces the next ExecutionRequest read to fetch the request
				// for the new ID.
				_executionRequest = null;
				OnPropertyChanged(new PropertyChangedEventArgs("ExecutionRequest"));
			}
		}
	}
}
