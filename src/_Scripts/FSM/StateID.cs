/*
 * Declares ten state identifiers, with Idle first as the zero default.
 */
namespace _Scripts.FSM
{
  public enum StateID
  {
    Idle,
    AttackDodge,
    AttackShot,
    DefendHolder,
    DefendShot,
    AttackOrbit,
    ToBall,
    AttackBumpNearest,
    GoAndDodge,
    AttackPatrol
  }
}
