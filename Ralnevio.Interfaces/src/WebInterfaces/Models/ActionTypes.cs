/*
 * Actions named by IMobileActionInfo.ActionType; ActionTypeHelper maps each app type to the subset
 * it may use. Unknown is the zero default.
 */
namespace Ralnevio.Interfaces.WebInterfaces.Models
{
	public enum ActionTypes
	{
		Unknown,

		GetActiveSites,

		SetAssignmentUsageState,

		GetAssignments,

		GetAssignmentServiceUsages,

		GetMechanicInfo,

		SetHaulDistance,

		GetDealsByPhone,

		GetDealInternalsByPhone,

		CreateAssignment,

		CollectDealItems,

		CollectDealStations,

		CollectDealVehicles,

		CollectTricepsOwnerCusomerData,

		SaveConversation,

        StopListenSyneTo,

        ShutdownSyneTo,

        CreateMessage,

        GetMessageListByDevice,

        GetMessageListByUserID,

        GetDialogListByOwnerID,

        RegisterTricepsUserAsDevice,

        SetLastReadMessage,

        GetDialogListByUserId
    }
}
