/*
 * Base for the game's Bmob rows: adds a Remark text column, read and written after the fields the
 * SDK base class handles.
 */
using UnityEngine;
using cn.bmob.io;
using cn.bmob.exception;
/// <summary>
/// 游戏数据表基类：Bmob 表加上备注字段
/// </summary>
public class LiveTable : BmobTable
{
    /// <summary>
    /// 备注
    /// </summary>
    public string Remark;

    public override void readFields(BmobInput input)
    {
        base.readFields(input);
        this.Remark = input.getString("Remark");
    }

    public override void write(BmobOutput output, bool all)
    {
        base.write(output, all);
        output.Put("Remark", this.Remark);
    }
}
