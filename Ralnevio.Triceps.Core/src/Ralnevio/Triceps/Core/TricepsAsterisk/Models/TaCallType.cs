/*
 * Both enums share names, not values: PickUp is 4 in TaCallType but 3 in TaCallDirection.
 */
using Newtonsoft.Json;

namespace Ralnevio.Triceps.Core.TricepsAsterisk.Models
{
  public enum TaCallType
  {
    Unknown = 0,
    Incoming,
    Outgoing,
    Internal,
    PickUp
  }

  public enum TaCallDirection
  {
    Unknown = 0,
    Incoming,
    Outgoing,
    PickUp,
    Internal
  }
}
