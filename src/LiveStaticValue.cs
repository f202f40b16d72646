/*
 * Keeps reconnect state in PlayerPrefs between sessions: a reconnect flag, view id, position,
 * health, strength, disconnect time, room name and a packed prop list. LiveGameManager.SaveValue
 * writes most of it when leaving mid-game, and Start and Rejoin read it back. Each getter reads
 * its own key, so missing keys give the PlayerPrefs defaults of empty string or 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class LiveStaticValue
{
    public static List<PlayerProp> playerPropList;
    public static List<LiveWeaponBase> liveGunList;

    public static void SetPlayerProps(List<PlayerProp> playerPropList, List<LiveWeaponBase> liveGunList)
    {
        string value = string.Empty;
        for (int i = 0; i < playerPropList.Count; i++)
        {
            // Each entry is id-count-third: props store 0 as the third value, guns store level and
            // current bullets. Prop A with 2 and gun G at level 1 with 30 bullets give
            // A-2-0,G-1-30.
            value += playerPropList[i].propId + "-" + playerPropList[i].count +"-"+ 0 + ",";
        }
        for (int j = 0; j < liveGunList.Count; j++)
        {
            value += liveGunList[j].weaponId + "-" + liveGunList[j].weaponLevel + "-" + liveGunList[j].bullteCountCurr + ",";
        }
        // Drops the trailing comma; empty lists leave the string empty, and the readers treat that
        // as no data.
        if (value.Length > 1)
        {
            value = value.Remove(value.Length - 1);
        }
        PlayerPrefs.SetString("PropValue", value);
    }

    public static Dictionary<string, int> GetPlayerProps()
    {
        string value = PlayerPrefs.GetString("PropValue");
        if (value != string.Empty)
        {
            Dictionary<string, int> dw = new Dictionary<string, int>(); 
            string[] items = value.Split(new char[] { ',' });
            for (int i = 0; i < items.Length; i++)
            {
                var kv = items[i].Split(new char[] { '-' });
                // Maps each id to its second field only; Dictionary.Add throws on a repeated id.
                dw.Add(kv[0], int.Parse(kv[1]));
            }
            return dw;
        }
        return null;
    }
    public static List<ReConnProp> GetPlayerPropsList()
    {
        List<ReConnProp> propList = new List<ReConnProp>();
        string value = PlayerPrefs.GetString("PropValue");
        if (value != string.Empty)
        {
            string[] items = value.Split(new char[] { ',' });
            for (int i = 0; i < items.Length; i++)
            {
                var kv = items[i].Split(new char[] { '-' });

                // Each entry must have three fields, as SetPlayerProps writes them.
                ReConnProp rcp = new ReConnProp(kv[0], int.Parse(kv[1]), int.Parse(kv[2]));
                propList.Add(rcp);
            }
            return propList;
        }
        // Returns null, not an empty list, when nothing is saved; Rejoin checks for both.
        return null;
    }

    public static void SetPlayerPosi(Vector3 value)
    {
        // Invariant culture keeps '.' as the decimal mark, so commas only separate x, y and z,
        // e.g. 1.5,0,-2.25.
        string valueStr = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", value.x, value.y, value.z);
        PlayerPrefs.SetString("PlayerPosi", valueStr);
    }

    public static Vector3 GetPlayerPosi()
    {
        string value = PlayerPrefs.GetString("PlayerPosi");
        var kv = value.Split(new char[] { ',' });
        Vector3 valueV3 = Vector3.zero;
        valueV3.x = float.Parse(kv[0], CultureInfo.InvariantCulture);
        valueV3.y = float.Parse(kv[1], CultureInfo.InvariantCulture);
        valueV3.z = float.Parse(kv[2], CultureInfo.InvariantCulture);

        return valueV3;
    }

    public static void SetPlayerViewId(int value)
    {
        PlayerPrefs.SetInt("PlayerViewId", value);
    }

    public static int GetPlayerViewId()
    {
        return PlayerPrefs.GetInt("PlayerViewId");
    }

    public static void SetRoomName(string value)
    {
        PlayerPrefs.SetString("roomName", value);
    }

    public static string GetRoomName()
    {
        return PlayerPrefs.GetString("roomName");
    }

    public static void SetClientReconnectAndRejoin(bool value)
    {
        if (value)
        {
            PlayerPrefs.SetInt("reconn", 1);
        }
        else
        {
            PlayerPrefs.SetInt("reconn", 0);
        }
    }
    public static bool GetClientReconnectAndRejoin()
    {
        // A missing key reads as 0, so reconnect defaults to false.
        int value = PlayerPrefs.GetInt("reconn");
        if (value == 1)
        {
            return true;
        }
        return false;
    }

    public static void SetHeath(float value)
    {
        PlayerPrefs.SetFloat("Heath", value);
    }

    public static float GetHeath()
    {
        return PlayerPrefs.GetFloat("Heath");
    }

    public static void SetStrength(float value)
    {
        PlayerPrefs.SetFloat("Strength", value);
    }

    public static float GetStrength()
    {
        return PlayerPrefs.GetFloat("Strength");
    }

    public static void SetDisconnTime(string value)
    {
        PlayerPrefs.SetString("DisconnTime", value);
    }

    public static string GetDisconnTime()
    {
        return PlayerPrefs.GetString("DisconnTime");
    }
}

/// <summary>
/// One parsed saved entry: an id, a count and the third field that Rejoin sends back to the player.
/// </summary>
public class ReConnProp
{
    public ReConnProp(string propId,int count,int otherValue)
    {
        this.propId = propId;
        this.count = count;
        this.otherValue = otherValue;
    }
    public string propId;
    public int count;
    public int otherValue;
}
