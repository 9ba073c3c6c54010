/*
 * Supplies a concrete branch type for IQwepSupplierBranch and a Json.NET creation converter that
 * builds it.
 */
using System;
using Ralnevio.Interfaces.WebInterfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ralnevio.Triceps.Core.Entities
{
	#region Interface

	public class QwepSupplierBranch : IQwepSupplierBranch
	{
		public string Title { get; set; }

		public Guid Uuid { get; set; }
	}

	public class QwepSupplierBranchConverter : CustomCreationConverter<IQwepSupplierBranch>
	{
		/// <summary>
		/// Ignores objectType and returns an empty QwepSupplierBranch, which Json.NET then fills
		/// from the JSON.
		/// </summary>
		public override IQwepSupplierBranch Create(Type objectType)
		{
			return new QwepSupplierBranch();
		}
	}

	#endregion Interface

}
