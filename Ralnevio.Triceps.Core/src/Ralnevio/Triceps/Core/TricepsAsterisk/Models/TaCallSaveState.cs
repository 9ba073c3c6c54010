/*
 * Save progress of a call: new, dispatch requested, dispatched.
 */
using Newtonsoft.Json;

namespace Ralnevio.Triceps.Core.TricepsAsterisk.Models
{
  public enum TaCallSaveState
  {
    New = 0,
    DispatchRequested,
    Dispatched
  }
}
