/*
 * Rebar notification codes, matched against the code field of the notify header.
 */
namespace Elvezo.Platform.Windows
{
    public enum RebarNotifyMessage
    {
        RBN_FIRST = -831,
        /// <summary>
        /// Shares the value -831 with RBN_FIRST; the later codes count downward from it.
        /// </summary>
        RBN_HEIGHTCHANGE = -831,
        RBN_GETOBJECT = -832,
        RBN_LAYOUTCHANGED = -833,
        RBN_AUTOSIZE = -834,
        RBN_BEGINDRAG = -835,
        RBN_ENDDRAG = -836,
        RBN_DELETINGBAND = -837,
        RBN_DELETEDBAND = -838,
        RBN_CHILDSIZE = -839,
        RBN_CHEVRONPUSHED = -841,
    }
}
