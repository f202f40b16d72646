/*
 * Maps a skin catalogue row from the backend table. readFields fills the number, name, price, bone
 * index, texture and image from columns named like the fields, and the class overrides only
 * readFields.
 */
using UnityEngine;
using cn.bmob.io;
using cn.bmob.exception;

public class SkinData : LiveTable
{
    /// <summary>
    /// 编号
    /// </summary>
    public string SkinNO;
    /// <summary>
    /// 名称
    /// </summary>
    public string SkinName;
    /// <summary>
    /// 价格
    /// </summary>
    public int SkinPrice;
    /// <summary>
    /// 骨骼索引
    /// </summary>
    public string SkinBone;
    /// <summary>
    /// 材质
    /// </summary>
    public string SkinTexture;

    public string SkinImage;

    public override void readFields(BmobInput input)
    {
        base.readFields(input);
        this.SkinNO = input.getString("SkinNO");
        this.SkinName = input.getString("SkinName");
        // The price is stored as a double and truncated to int.
        this.SkinPrice = (int)input.getDouble("SkinPrice").Get();
        this.SkinBone = input.getString("SkinBone");
        this.SkinTexture = input.getString("SkinTexture");
        this.SkinImage = input.getString("SkinImage");
    }

  
}
