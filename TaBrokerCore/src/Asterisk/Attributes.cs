/*
 * Names of event attributes that the handlers read through AstEventHelper.GetAttribute, with fixed
 * numeric values.
 */
namespace TaBrokerCore.Asterisk
{
    public enum Attributes
    {
		LinkedId = 0,
        DestChannel = 1,
        DestCallerIdNum = 2,
        Context = 3,
        DestLinkedId = 4,
        DestConnectedLineNum = 5,
        SwapUniqueId = 6,
        Exten = 7,
        ConnectedLineNum = 8,

    }
}
