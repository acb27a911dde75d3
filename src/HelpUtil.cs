/*
 * Fixed values for the court and scene: starting spots for the two sides at z = 92 and -92, court
 * and aim sizes, the ball's layer, spawn points for the ball and role, refresh intervals in
 * DateTime ticks, and small lookups for rank logos, actor scale and finding hidden children by
 * name.
 */
using UnityEngine;

/// <summary>
/// Court geometry (the player's team dunks at +z), layers, shop spots and tick units.
/// </summary>
public static class HelpUtil
{
    public static readonly Vector3 defPlayerPos = new Vector3(0, 0, 92);
    public static readonly Vector3 defEnemyPos = new Vector3(0, 0, -92);
    public const float radius = 5;
    public const float sizeX = 60;
    public const float sizeY = 100;
    public const float AimX = 15;
    public const float AimY = 50;

    public const int ballLayer = 8;
    public static readonly Vector3 defBallPos = new Vector3(0, 3, -360);
    public static readonly Vector3 defRolePos = new Vector3(0, 0.5f, -360);

    // DateTime ticks: 10,000,000 a second.
    public const long secTime = 10000000;
    /// <summary>
    /// 300 seconds in ticks: 300 × 10,000,000 = 3,000,000,000, more than an int holds, hence long.
    /// </summary>
    public const long videoRefreshTime = 300 * secTime;
    /// <summary>
    /// One hour: 3600 × 10,000,000 = 36,000,000,000 ticks.
    /// </summary>
    public const long rankRefreshTime = 3600 * secTime;

    public const float standRdTime0 = 3;
    public const float standRdTime1 = 6;

    /// <summary>
    /// Indexed by tier, so only tiers 0 to 2 have a height; GetRankLogoHight throws
    /// IndexOutOfRangeException for any other tier.
    /// </summary>
    static readonly float[] rankLogoHight = { 10, 12, 16 };

    public static Transform FindHideChildGameObject(Transform root, string name)
    {
        // Passing true includes inactive objects, so hidden children are found too; root itself is
        // checked, the first match wins, and no match gives null.
        foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
        {
            if (t.name == name)
            {
                return t;
            }
        }
        return null;
    }

    public static string GetRankLogoName(int tier)
    {
        return "rank" + tier;
    }

    public static float GetRankLogoHight(int tier)
    {
        return rankLogoHight[tier];
    }

    public static Vector3 GetActorScale(int modelType)
    {
        // Model type 0 keeps unit scale; any other type is scaled by 1.1 on every axis.
        return Vector3.one * (modelType == 0 ? 1f : 1.1f);
    }
}
