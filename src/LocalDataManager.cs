/*
 * Wraps Unity PlayerPrefs in typed get/set overloads keyed either by a raw string or by the name
 * of a LocalDataType value. Bools are stored as the ints 1 and 0, and int arrays as one string
 * joined with "|". Inventory ownership is recorded as one int flag per item, under a key built
 * from a flag enum name plus the item index. Items marked as new sit in a per-category int array,
 * which the Add, Remove and IsNew helpers read, change and write back whole.
 */
using UnityEngine;
using System.Text;

public static class LocalDataManager
{

    public static void SetLocalData(string str, int num)
    {
        PlayerPrefs.SetInt(str, num);
    }

    public static int GetLocalData(string str, int num)
    {
        return PlayerPrefs.GetInt(str, num);
    }

    public static void SetLocalData(string str, float num)
    {
        PlayerPrefs.SetFloat(str, num);
    }

    public static float GetLocalData(string str, float num)
    {
        return PlayerPrefs.GetFloat(str, num);
    }

    public static void SetLocalData(string str0, string str1)
    {
        PlayerPrefs.SetString(str0, str1);
    }

    public static string GetLocalData(string str0, string str1)
    {
        return PlayerPrefs.GetString(str0, str1);
    }

    public static void SetLocalData(LocalDataType name, int num)
    {
        PlayerPrefs.SetInt(name.ToString(), num);
    }

    public static int GetLocalData(LocalDataType name, int num)
    {
        return PlayerPrefs.GetInt(name.ToString(), num);
    }

    public static void SetLocalData(LocalDataType name, bool ok)
    {
        PlayerPrefs.SetInt(name.ToString(), ok ? 1 : 0);
    }

    /// <summary>
    /// Reads the key with a default of 1, so a setting that was never written reads as true.
    /// </summary>
    public static bool GetLocalData(LocalDataType name)
    {
        return PlayerPrefs.GetInt(name.ToString(), 1) == 1;
    }
    /// <summary>
    /// Uses -1 to tell a missing key apart from a stored value, so defaultValue applies only when
    /// nothing was written. Any stored int other than 1 returns false, and a stored -1 reads the
    /// same as a missing key.
    /// </summary>
    public static bool GetLocalData(LocalDataType name, bool defaultValue)
    {
        int intResult = PlayerPrefs.GetInt(name.ToString(), -1);
        if (intResult == -1) return defaultValue;
        return intResult == 1;
    }
    public static void SetLocalData(LocalDataType name, float num)
    {
        PlayerPrefs.SetFloat(name.ToString(), num);
    }

    public static float GetLocalData(LocalDataType name, float num)
    {
        return PlayerPrefs.GetFloat(name.ToString(), num);
    }

    public static void SetLocalData(LocalDataType name, string num)
    {
        PlayerPrefs.SetString(name.ToString(), num);
    }

    public static string GetLocalData(LocalDataType name, string num)
    {
        return PlayerPrefs.GetString(name.ToString(), num);
    }

    /// <summary>
    /// Joins the values as "a|b|c": {3, 7, 12} becomes "3|7|12". An empty array deletes the key
    /// instead, so GetIntArray returns an empty array rather than trying to parse an empty string.
    /// </summary>
    public static void SetIntArray(LocalDataType name, params int[] intArray)
    {
        string key = name.ToString();
        if (intArray.Length == 0)
        {
            PlayerPrefs.DeleteKey(key);
            return;
        }

        StringBuilder res = new StringBuilder();
        for (int i = 0; i < intArray.Length - 1; i++)
        {
            res.Append(intArray[i]).Append("|");
        }
        res.Append(intArray[intArray.Length - 1]);

        PlayerPrefs.SetString(key, res.ToString());
    }

    public static int[] GetIntArray(LocalDataType name)
    {
        string key = name.ToString();
        if (PlayerPrefs.HasKey(key))
        {
            // Splits on the '|' character. Convert.ToInt32 throws if any piece is not a whole
            // number, so the key must only ever be written through SetIntArray.
            string[] keys = PlayerPrefs.GetString(key).Split(new []{"|"[0]});
            int[] values = new int[keys.Length];

            for (int i = 0; i < keys.Length; i++)
            {
                values[i] = System.Convert.ToInt32(keys[i]);
            }

            return values;
        }
        return new int[0];
    }
    #region
    public static void SetRate()
    {
        SetLocalData(LocalDataType.Rate, 1);
    }

    public static bool IsHaveRate()
    {
        return GetLocalData(LocalDataType.Rate, 0) == 1;
    }

    public static void UpdateVideoTime()
    {
        // The computed value goes through ToString and the string overload, so it is stored as
        // text rather than narrowed to an int.
        SetLocalData(LocalDataType.VideoTime, ((System.DateTime.Now.Ticks + HelpUtil.videoRefreshTime) / HelpUtil.secTime).ToString());
    }

    public static bool IsFirstLogin()
    {
        // Reports a first login until SetLogin writes 1 to IsFirst.
        return GetLocalData(LocalDataType.IsFirst, 0) == 0;
    }

    public static void SetLogin()
    {
        SetLocalData(LocalDataType.IsFirst, 1);
        // Unity's int Random.Range excludes its upper bound, so this stores 9900 to 9999, and the
        // index below is 0 to 1999.
        SetLocalData(LocalDataType.RankFirst, UnityEngine.Random.Range(9900, 10000));
        // Divides the current tick count by HelpUtil.rankRefreshTime and truncates the result to
        // int before saving it.
        SetLocalData(LocalDataType.RankTime, (int)(System.DateTime.Now.Ticks / HelpUtil.rankRefreshTime));
        SetLocalData(LocalDataType.RankNameIndex, UnityEngine.Random.Range(0, 2000));
    }

    public static bool isVibrating()
    {
        // Uses the sentinel overload, so vibration and sound count as on until the player turns
        // them off.
        return GetLocalData(LocalDataType.Vibrating, true);
    }

    public static bool isSound()
    {
        return GetLocalData(LocalDataType.Sound, true);
    }

    #region
    public static bool IsHaveInventory(E_InventoryType type, int index)
    {
        return true;
    }

    public static void SetInventoryFlag(E_InventoryType type, int index, bool addNew = true)
    {
        switch (type)
        {
            case E_InventoryType.Role:
                // string.Concat joins the enum's name with the index, so index 3 gives the key
                // "RoleFlag3". The key is then a plain string, so the raw-string int overload
                // writes it.
                SetLocalData(string.Concat(LocalDataType.RoleFlag, index.ToString()), 1);
                break;

            case E_InventoryType.Ball:
                SetLocalData(string.Concat(LocalDataType.BallFlag, index.ToString()), 1);
                break;

            // Unlisted type values fall back to the Scene flag here, but to NewRole in the
            // new-item switch below.
            case E_InventoryType.Scene:
            default:
                SetLocalData(string.Concat(LocalDataType.SceneFlag, index.ToString()), 1);
                break;
        }

        if (addNew)
        {
            switch (type)
            {
                case E_InventoryType.Scene:
                    AddNewInventory(LocalDataType.NewScene, index);
                    break;

                case E_InventoryType.Ball:
                    AddNewInventory(LocalDataType.NewBall, index);
                    break;

                case E_InventoryType.Role:
                default:
                    AddNewInventory(LocalDataType.NewRole, index);
                    break;
            }
        }
    }

    /// <summary>
    /// Returns 0 when no selection has been stored for the category.
    /// </summary>
    public static int GetInventoryId(E_InventoryType type)
    {
        switch (type)
        {
            case E_InventoryType.Role:
                return GetLocalData(LocalDataType.RoleId, 0);

            case E_InventoryType.Ball:
                return GetLocalData(LocalDataType.BallId, 0);

            case E_InventoryType.Scene:
            default:
                return GetLocalData(LocalDataType.SceneId, 0);
        }
    }

    public static void SetInventoryId(E_InventoryType type, int index)
    {
        switch (type)
        {
            case E_InventoryType.Role:
                SetLocalData(LocalDataType.RoleId, index);
                break;

            case E_InventoryType.Ball:
                SetLocalData(LocalDataType.BallId, index);
                break;

            case E_InventoryType.Scene:
            default:
                SetLocalData(LocalDataType.SceneId, index);
                break;
        }
    }

    /// <summary>
    /// Appends without checking whether the value is already there, so adding the same skin twice
    /// stores it twice.
    /// </summary>
    public static void AddNewInventory(LocalDataType type, int skin)
    {
        System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>(GetIntArray(type));
        list.Add(skin);
        SetIntArray(type, list.ToArray());
    }

    public static void RemoveNewInventory(LocalDataType type, int skin)
    {
        System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>(GetIntArray(type));
        // List.Remove drops only the first match, so a skin added twice still counts as new after
        // one removal. If the list ends up empty, SetIntArray deletes the key.
        list.Remove(skin);
        SetIntArray(type, list.ToArray());
    }

    /// <summary>
    /// Parses the whole stored array on every call and checks it for the skin.
    /// </summary>
    public static bool IsNewInventory(LocalDataType type, int skin)
    {
        System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>(GetIntArray(type));
        if (list.Contains(skin))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Maps each category to its new-item list. Unlisted type values fall back to NewBall here,
    /// unlike the flag and id setters.
    /// </summary>
    public static bool IsNewInventory(E_InventoryType type, int skin)
    {
        switch (type)
        {
            case E_InventoryType.Role:
                return IsNewInventory(LocalDataType.NewRole, skin);

            case E_InventoryType.Scene:
                return IsNewInventory(LocalDataType.NewScene, skin);

            case E_InventoryType.Ball:
            default:
                return IsNewInventory(LocalDataType.NewBall, skin);
        }
    }

    public static void RemoveNewInventory(E_InventoryType type, int skin)
    {
        switch (type)
        {
            case E_InventoryType.Role:
                RemoveNewInventory(LocalDataType.NewRole, skin);
                break;

            case E_InventoryType.Scene:
                RemoveNewInventory(LocalDataType.NewScene, skin);
                break;

            case E_InventoryType.Ball:
            default:
                RemoveNewInventory(LocalDataType.NewBall, skin);
                break;
        }
    }
    #endregion
    #endregion
}
