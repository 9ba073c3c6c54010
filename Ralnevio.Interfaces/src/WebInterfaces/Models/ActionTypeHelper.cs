/*
 * Decides whether an app type may perform an action type by checking membership in a fixed per-app
 * array. IsActionFor switches on AppTypes and calls LINQ Contains on the matching static array.
 * Unknown and GetDialogListByUserId appear in no array, so they are rejected for every app.
 */
using System;
using System.Linq;

namespace Ralnevio.Interfaces.WebInterfaces.Models
{
	public class ActionTypeHelper
	{
		/// <summary>
		/// These arrays are static but not readonly, so reassigning one changes the result of
		/// IsActionFor for every caller.
		/// </summary>
		private static ActionTypes[] _triMobileActs =
			new[] {ActionTypes.GetActiveSites, ActionTypes.SetAssignmentUsageState, ActionTypes.GetAssignments, ActionTypes.GetAssignmentServiceUsages, ActionTypes.GetMechanicInfo, ActionTypes.SetHaulDistance};

		private static ActionTypes[] _garageActs =
			new[] { ActionTypes.GetDealsByPhone, ActionTypes.GetDealInternalsByPhone, ActionTypes.CreateAssignment };

		private static ActionTypes[] _megafonActs =
			new[] { ActionTypes.SaveConversation };

		private static ActionTypes[] _andromedaInnerActs =
			new[] { ActionTypes.CollectDealItems, ActionTypes.CollectDealStations, ActionTypes.CollectDealVehicles, ActionTypes.CollectTricepsOwnerCusomerData };

        private static ActionTypes[] _prometeusControlActs =
            new[] { ActionTypes.StopListenSyneTo, ActionTypes.ShutdownSyneTo };

        private static ActionTypes[] _messagingActions =
            new[] { ActionTypes.CreateMessage, ActionTypes.GetMessageListByDevice, ActionTypes.GetMessageListByUserID, ActionTypes.GetDialogListByOwnerID, ActionTypes.RegisterTricepsUserAsDevice, ActionTypes.SetLastReadMessage };
        
        /// <summary>
        /// Example: (AppTypes.Garage, ActionTypes.CreateAssignment) gives true, while
        /// (AppTypes.TriMobile, ActionTypes.CreateAssignment) gives false.
        /// </summary>
        public static bool IsActionFor(AppTypes appType, ActionTypes actionType)
		{
			switch (appType)
			{
				case AppTypes.TriMobile:
					return _triMobileActs.Contains(actionType);

				case AppTypes.Garage:
					return _garageActs.Contains(actionType);

				case AppTypes.Megafon:
					return _megafonActs.Contains(actionType);

				case AppTypes.AndromedaInner:
					return _andromedaInnerActs.Contains(actionType);

                case AppTypes.PrometeusControl:
                    return _prometeusControlActs.Contains(actionType);

                case AppTypes.Messaging:
                    return _messagingActions.Contains(actionType);

				// Each of the six named AppTypes has a case, so this catches only cast values
				// outside them, such as (AppTypes)42.
				default:
					return false;
			}
		}
	}
}
