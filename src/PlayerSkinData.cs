/*
 * Maps a record of whether a device owns a skin. After the base fields, it reads and writes
 * deviceId, skinNo and isPay under the same column names.
 */
using UnityEngine;
using cn.bmob.io;
using cn.bmob.exception;
public class PlayerSkinData : LiveTable
{
    public string deviceId;
    /// <summary>
    /// 皮肤编号
    /// </summary>
    public string skinNo;
    /// <summary>
    /// 是否购买
    /// </summary>
    public bool isPay;


    public override void readFields(BmobInput input)
    {
        base.readFields(input);
        this.deviceId = input.getString("deviceId");
        this.skinNo = input.getString("skinNo");
        // Get() unwraps the boolean read from the row.
        this.isPay = input.getBoolean("isPay").Get();
    }

    public override void write(BmobOutput output, bool all)
    {
        base.write(output, all);
        output.Put("deviceId", this.deviceId);
        output.Put("skinNo", this.skinNo);
        output.Put("isPay", this.isPay);
    }
}
