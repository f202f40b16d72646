/*
 * One Props table row; readFields adds propName and dropChance to the base fields, and BmobService
 * queries only rows whose isDrop is true.
 */
using UnityEngine;
using cn.bmob.io;
using cn.bmob.exception;
/// <summary>
/// 服务端道具掉落配置
/// </summary>
public class PropsServerData : LiveTable
{
    /// <summary>
    /// 道具预制路径
    /// </summary>
    public string propName;
    /// <summary>
    /// 掉落几率
    /// </summary>
    public float dropChance;

    public override void readFields(BmobInput input)
    {
        base.readFields(input);
        this.propName = input.getString("propName");
        this.dropChance = (float)input.getDouble("dropChance").Get();
    }
}
