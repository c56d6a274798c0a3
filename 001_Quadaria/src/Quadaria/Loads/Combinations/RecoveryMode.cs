/*
 * Two recovery behaviours for load combinations: warn or stop.
 */
namespace Quadaria.Loads.Combinations
{
  public enum RecoveryMode { warn, stop }
}
