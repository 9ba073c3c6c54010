/*
 * Channel event states and the source or destination side of an event.
 */
using Newtonsoft.Json;

namespace Ralnevio.Triceps.Core.TricepsAsterisk.Models
{
  public enum TaEventState
  {
    NewChannel = 0,
    Dial,
    Bridge,
    Hungup,
    Ringing
  }

  public enum TaEventKind
  {
    Source = 0,
    Dest,
  }
}
