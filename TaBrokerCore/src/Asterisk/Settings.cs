/*
 * Configuration choices: which signal plan applies, and whether AstEventsBase.SetFileName keeps
 * names or strips directory and extension.
 */
namespace TaBrokerCore.Asterisk
{
    public enum SignalConfigPlanEnum
    {
        Default = 0,
        Ralnevio = 1,
        Rostov1 = 2,
        Piter1 = 3
    }

    public enum SetFilenameMethodEnum
    {
        Default,
        GetFileNameWithoutExtension
    }
}
