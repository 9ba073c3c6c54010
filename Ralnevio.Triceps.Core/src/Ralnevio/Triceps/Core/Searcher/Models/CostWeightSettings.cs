/*
 * Holds tunable weights and switches for scoring search hits; CreateDefault builds a fresh
 * instance with its own prize array on each call, so changing one default leaves others untouched.
 */
namespace Ralnevio.Triceps.Core.Searcher.Models
{
	public class CostWeightSettings
	{

		public double[] WordPlacePrizes { get; set; }

		public double BeginWordPrize { get; set; }

		public double FillFactorPrize { get; set; }

		public int MinCharCountForNotBegin { get; set; }

		public bool ShouldHitAllQueryWords { get; set; }

		public bool ShouldTakeOneMaxHitForEachWord { get; set; }

		public static CostWeightSettings CreateDefault()
		{
			var s = new CostWeightSettings();
			s.WordPlacePrizes = new double[] { 10, 9, 7, 6 };
			s.BeginWordPrize = 10;
			s.FillFactorPrize = 8;
			s.MinCharCountForNotBegin = 1;
			s.ShouldHitAllQueryWords = true;
			s.ShouldTakeOneMaxHitForEachWord = false;
			return s;
		}
	}
}
