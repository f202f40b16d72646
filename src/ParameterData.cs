using UnityEngine;
using cn.bmob.io;
using cn.bmob.exception;
/// <summary>
/// 服务端参数（LIVE_SERVER_IP 的地址在 Remark 里）
/// </summary>
public class ParameterData : LiveTable
{
    /// <summary>
    /// 参数名
    /// </summary>
    public string ParamName;
    /// <summary>
    /// 参数值
    /// </summary>
    public float ParamValue;

    public override void readFields(BmobInput input)
    {
        base.readFields(input);
        this.ParamName = input.getString("ParamName");
        this.ParamValue = (float)input.getDouble("ParamValue").Get();
    }
}
