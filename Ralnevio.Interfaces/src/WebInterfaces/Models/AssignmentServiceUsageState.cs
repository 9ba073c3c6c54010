/*
 * Service usage states in three numbered bands: 1–14 for work and waiting reasons, 50–58 for
 * recommendation outcomes, and 100–105 for guarantee work. Because the values are explicit, adding
 * a member renumbers nothing, and default value 0 matches no member.
 */
namespace Ralnevio.Interfaces.WebInterfaces.Models
{
	public enum AssignmentServiceUsageState
	{
		Scheduled = 1,

		Processing = 2,

		Executed = 3,

		Cancelled = 4,

		Rejected = 5,

		PartsWaiting = 6,

		ConfirmWaiting = 7,

		QualityChecked = 8,

		Guaranteed = 9,

		TechInfoWaiting = 10,

		AnotherMechanicWaiting = 11,

		SmokeBreakWaiting = 12,

		BreakWaiting = 13,

		OtherReasonWaiting = 14,


		RecommendLow = 50,

		RecommendMedium = 51,

		RecommendHign = 52,

		RecommendRejected = 53,

		RecommendExecuted = 54,

		RecommendDoneOutside = 55,

		RecommendBeforeCheck = 56,

		RecommendNotApplicable = 57,

		RecommendOk = 58,


		GuaranteeScheduled = 100,

		GuaranteeProcessing = 101,

		GuaranteeExecuted = 102,

		GuaranteePartsWaiting = 103,

		GuaranteeQualityChecked = 104,

		GuaranteeOverGuarantee = 105
	}
}
