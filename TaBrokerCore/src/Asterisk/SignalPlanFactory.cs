/*
 * Turns the configured plan name into a SignalPlanInfo that bundles the plan enum, its name, the
 * originate context and a delegate creating the matching IAsteriskEvents handler. The constructor
 * parses the file-name method first. It then builds both known plans, with that method, the event
 * sink and the log captured in their delegates, and keeps the one whose name matches. CreateObject
 * later invokes that delegate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TaBrokerCore.Asterisk.AstEvents;
using TaCommon.Operations;

namespace TaBrokerCore.Asterisk
{
    public class SignalPlanFactory : ISignalPlanFactory
    {
        private readonly string _originateContext;
        private readonly ILog _log;

        public SignalPlanFactory(string signalPlan, 
            string originateContext,
            string setFilenameMethod,
            IAddEventData addEventData,
            ILog log)
        {
            // _originateContext and _log must be set before GetSignalPlan runs, since it reads
            // these fields rather than taking them as parameters.
            _originateContext = originateContext;
            _log = log;
            if (addEventData == null) throw new ArgumentNullException("addEventData");
            if (log == null) throw new ArgumentNullException("log");
            
            AddEventData = addEventData;
            FilenameMethod = GetSetFilenameMethod(setFilenameMethod);
            SignalPlan = GetSignalPlan(signalPlan, FilenameMethod);
        }

        public SignalPlanInfo SignalPlan { get; private set; }

        public SetFilenameMethodEnum FilenameMethod { get; private set; }
        
        public IAddEventData AddEventData { get; private set; }

        /// <summary>
        /// Each call invokes the plan's delegate, so every call returns a new handler instance; a
        /// plan without a delegate throws.
        /// </summary>
        public IAsteriskEvents CreateObject()
        {
            if (SignalPlan.CreateAsteriskFunc == null)
                throw new ApplicationException("CreateObject: Object is not defined for SignalPlan=" + SignalPlan.SignalConfigPlanName);

            return SignalPlan.CreateAsteriskFunc.Invoke();
        }

        private SignalPlanInfo GetSignalPlan(string signalConfigPlanName, SetFilenameMethodEnum filenameMethod)
        {
            var signalPlans = CreateSignalPlans(_originateContext, filenameMethod, AddEventData, _log);
            // Names match exactly and case-sensitively, so "piter1" works but "Piter1" throws
            // below.
            var signalPlan = signalPlans.FirstOrDefault(t => t.SignalConfigPlanName == signalConfigPlanName);
            if (signalPlan == null)
                throw new ApplicationException("Не найдено плана для SignalConfigPlan=" + signalConfigPlanName);
            
            return signalPlan;
        }

        private static List<SignalPlanInfo> CreateSignalPlans(string originateContext, SetFilenameMethodEnum filenameMethod, IAddEventData addEventData, ILog log)
        {
            return new List<SignalPlanInfo>
            {
                new SignalPlanInfo(
                    SignalConfigPlanEnum.Default,
                    "default",
                    originateContext,
                    () => new AstEventsBase(filenameMethod, addEventData)),

                new SignalPlanInfo(
                    SignalConfigPlanEnum.Piter1,
                    "piter1",
                    originateContext,
                    () => new AstEventsPiter1(filenameMethod, addEventData, log)),
            };
        }

        /// <summary>
        /// Accepts only "Default" or "GetFileNameWithoutExtension" exactly. Anything else, null
        /// included, throws, so a misconfigured company fails at construction.
        /// </summary>
        private static SetFilenameMethodEnum GetSetFilenameMethod(string setFilenameMethod)
        {
            switch (setFilenameMethod)
            {
                case "Default":
                    return SetFilenameMethodEnum.Default;
                case "GetFileNameWithoutExtension":
                    return SetFilenameMethodEnum.GetFileNameWithoutExtension;
                default:
                    throw new ApplicationException("GetSetFilenameMethod: Unknown filenameMethod=" + setFilenameMethod);
            }
        }
    }

    /// <summary>
    /// Description of one plan, read by the factory and by AstAmiBroker, which uses Plan and
    /// OriginateContext; the values can't be changed from outside after construction.
    /// </summary>
    public class SignalPlanInfo
    {
        public SignalConfigPlanEnum Plan { get; private set; }
        public string SignalConfigPlanName { get; private set; }
        public string OriginateContext { get; private set; }
        public Func<IAsteriskEvents> CreateAsteriskFunc { get; private set; }

        public SignalPlanInfo(SignalConfigPlanEnum signalPlan, string signalConfigPlanName, string originateContext, Func<IAsteriskEvents> createAsteriskFunc)
        {
            Plan = signalPlan;
            SignalConfigPlanName = signalConfigPlanName;
            OriginateContext = originateContext;
            CreateAsteriskFunc = createAsteriskFunc;
        }
    }
}
