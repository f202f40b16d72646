/*
 * One Version table row; readFields adds the version text, and BmobService replies with the first
 * row it receives.
 */
using UnityEngine;
using cn.bmob.io;
using cn.bmob.exception;
/// <summary>
/// 服务端版本号
/// </summary>
public class ServerVersionData : LiveTable
{
    public string version;

    public override void readFields(BmobInput input)
    {
        base.readFields(input);
        this.version = input.getString("version");
    }
}
