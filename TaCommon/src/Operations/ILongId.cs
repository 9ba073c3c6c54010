/*
 * Exposes LastId and NextId, each returning an unsigned 64-bit id.
 */
namespace TaCommon.Operations
{
    public interface ILongId
    {
        ulong LastId();

        ulong NextId();
    }
}
