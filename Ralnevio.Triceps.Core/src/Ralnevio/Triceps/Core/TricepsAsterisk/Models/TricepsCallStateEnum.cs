/*
 * Byte-backed call states numbered 0 to 10: pickup, incoming and outgoing calls, their progress,
 * finish and miss, and call down.
 */
namespace Ralnevio.Triceps.Core.TricepsAsterisk.Models
{
    public enum TricepsCallStateEnum : byte
	{
		STATE_PICKUP_CALL = 0,
		STATE_INPUT_CALL = 1,
		STATE_OUTPUT_CALL = 2,
        STATE_INPUT_CALL_IN_PROGRESS = 3,
        STATE_OUTPUT_CALL_IN_PROGRESS = 4,
        STATE_CALL_UP_ANOTHER = 5,
        STATE_CALL_INPUT_FINISH = 6,
        STATE_CALL_OUTPUT_FINISH = 7,
        STATE_INPUT_CALL_MISSED = 8,
        STATE_OUTPUT_CALL_MISSED = 9,
        STATE_CALL_DOWN = 10
    }
}
