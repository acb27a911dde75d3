/*
 * Declares three kinds under this UI namespace: Rate, Exit and QuitGame.
 */
namespace _Scripts.UI {
  public enum E_QuertyType
  {
    Rate,
    Exit,
    QuitGame
  }
}
