/*
 * Lazily created singleton that holds a fixed table of six SkinValue entries, built in the private
 * constructor, and finds an entry by its skin number.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 皮肤配置管理类
/// </summary>
public class SkinValueManager
{
    private static SkinValueManager _SkinValueManager;

    private List<SkinValue> skinValueList;

    /// <summary>
    /// The constructor is private, so GetInstance is the only way to get the table; several skins
    /// share the "guangtou" mesh and differ only by texture.
    /// </summary>
    private SkinValueManager()
    {
        skinValueList = new List<SkinValue>();
        skinValueList.Add(new SkinValue("01", "qiangdao", "moren"));
        skinValueList.Add(new SkinValue("02", "guangtou", "guangtou"));
        skinValueList.Add(new SkinValue("03", "SA_Character_BusinessSurvivor", "guangtou"));
        skinValueList.Add(new SkinValue("04", "SA_Character_FemaleHero", "guangtou"));
        skinValueList.Add(new SkinValue("05", "SA_Character_OldMaleSurvivor", "guangtou"));
        skinValueList.Add(new SkinValue("06", "SA_Character_PrisonerSurvivor", "guangtou"));
    }

    public static SkinValueManager GetInstance()
    {
        // The first call creates the instance, and every later call returns that same one.
        if (_SkinValueManager == null)
        {
            _SkinValueManager = new SkinValueManager();
        }
        return _SkinValueManager;
    }

    /// <summary>
    /// 根据编号查找皮肤配置
    /// </summary>
    /// <param name="skinNo"></param>
    /// <returns></returns>
    public SkinValue GetSkinValueByNo(string skinNo)
    {
        // Matching uses exact string equality and returns the first hit, or null when nothing
        // matches; for example "1" does not match "01".
        SkinValue skinValue = skinValueList.Find((findValue) =>
        {
            return skinNo == findValue.SkinNo;
        }
         );
        return skinValue;
    }
}
