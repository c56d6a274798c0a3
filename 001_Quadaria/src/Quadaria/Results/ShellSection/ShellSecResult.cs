/*
 * Integer indices 0 to 17 for shell section result values, grouped as N, M, V, Sig and Eps
 * components, then X, Y, Z and DispLen.
 */
namespace Quadaria.Results.ShellSection
{
  /// <summary>
  /// Shell section result values
  /// </summary>
  public enum ShellSecResult : int
  {
    N_tt = 0,
    N_nn = 1,
    N_tn = 2,

    M_tt = 3,
    M_nn = 4,
    M_tn = 5,

    V_t = 6,
    V_n = 7,

    Sig_tt = 8,
    Sig_nn = 9,
    Sig_tn = 10,

    Eps_tt = 11,
    Eps_nn = 12,
    Eps_tn = 13,

    X = 14,
    Y = 15,
    Z = 16,

    DispLen = 17
  }
}
