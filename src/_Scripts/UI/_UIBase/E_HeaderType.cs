/*
 * Declares header kinds, with a trailing Max whose value equals the count of the kinds before it.
 */
namespace _Scripts.UI._UIBase
{
  public enum E_HeaderType
  {
    None,
    ShopHeader,

    Max
  }
}
