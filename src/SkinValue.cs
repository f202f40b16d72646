/*
 * Holds one skin's configuration: its number plus the texture and mesh names. The constructor sets
 * all three, and they can be changed later through the properties.
 */
using UnityEngine;
/// <summary>
/// 皮肤配置数据
/// </summary>
public class SkinValue
{
    private string skinNo;
    private string textureName;
    private string meshName;

    /// <summary>
    /// The arguments are stored exactly as given, with no checks.
    /// </summary>
    public SkinValue(string skinNo, string textureName, string meshName)
    {
        this.skinNo = skinNo;
        this.textureName = textureName;
        this.meshName = meshName;
    }

    public string SkinNo
    {
        get { return skinNo; }
        set { skinNo = value; }
    }

    public string TextureName
    {
        get { return textureName; }
        set { textureName = value; }
    }

    public string MeshName
    {
        get { return meshName; }
        set { meshName = value; }
    }
}
