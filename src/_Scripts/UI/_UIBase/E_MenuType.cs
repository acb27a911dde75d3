/*
 * Declares menu kinds; the trailing Max equals six, the count of the kinds before it.
 */
namespace _Scripts.UI._UIBase
{
    public enum E_MenuType
    {
        //顶层目录
        TopMenu,
        StartMenu,
        GameMenu,
        ShopBallMenu,
        ShopSceneMenu,
        ShopRoleMenu,

        Max
    }
}
