namespace Ralnevio.Triceps.Core.Searcher.Models
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Ralnevio.Triceps.Core.Entities;

	/// <summary>
	/// Found item with its weight and further details
	/// </summary>
	public class FoundItem
	{
		/// <summary> Object found with its fields words by query</summary>
		public SearchItem Item { get; set; }

		/// <summary> Related entity for the item</summary>
		public TricepsEntityBase Entity { get; set; }

		/// <summary> Total search weight for this item</summary>
		public double TotalFoundCost { get; set; }
		
		/// <summary> Details of the weight for this item</summary>
		public List<FoundWordDetail> FoundWordDetails { get; set; }

		/// <summary>
		/// The weight is truncated to an int for display only, so 7.9 shows as W=7.
		/// </summary>
		public string Title
		{
			get { return $"{Item.Title}, W={(int) TotalFoundCost}"; }
		}

		public override string ToString()
		{
			return Title;
		}
	}

	/// <summary>
	/// One match between a query word and a word from an item field, with that match's share of the
	/// item's weight.
	/// </summary>
	public class FoundWordDetail
	{
		/// <summary> Modeled object containing needed item config and the entity </summary>
		public SearchItem Item { get; set; }

		/// <summary> Concrete mapped entity </summary>
		public TricepsEntityBase Entity { get; set; }

		/// <summary> Name (alias) of the entity's field where found the item word</summary>
		public string ItemWordTitle { get; set; }
		
		/// <summary> Word found from entity's field </summary>
		public string ItemWord { get; set; }
		
		/// <summary> Query word that caused the fount item</summary>
		public string QueryWord { get; set; }

		/// <summary> Number of the queried word in the list of all queried words </summary>
		public int QueryWordNumber { get; set; }

		/// <summary> Determines that the item's word begins with query word </summary>
		public bool IsWordBegins { get; set; }

		/// <summary> Item's word fill factor, word's ChartsCount relates to ItemWordTitle.Lenght </summary>
		public double WordFillFactor { get; set; }

		/// <summary>
		/// Share of the weight from this match. It feeds into the item's TotalFoundCost.
		/// </summary>
		public double Weight { get; set; }

		public string Title
		{
			get { return $"Слово:{QueryWord}, {ItemWordTitle}:{ItemWord}, w={(int) Weight}"; }
		}

		public override string ToString()
		{
			return Title;
		}
	}
}
