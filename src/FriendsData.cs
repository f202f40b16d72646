/*
 * Maps one friendship record to and from a backend table row. readFields fills deviceId,
 * friendDeviceId and friendName from the columns with those names after the base fields, and write
 * puts them back under the same names.
 */
using UnityEngine;
using cn.bmob.io;
using cn.bmob.exception;
public class FriendsData : LiveTable
{

    public string deviceId;

    public string friendDeviceId;

    /// <summary>
    /// 昵称
    /// </summary>
    public string friendName;

   
    public override void readFields(BmobInput input)
    {
        base.readFields(input);
        this.deviceId = input.getString("deviceId");
        this.friendDeviceId= input.getString("friendDeviceId");
        this.friendName= input.getString("friendName");
    }

    public override void write(BmobOutput output, bool all)
    {
        base.write(output, all);
        output.Put("deviceId", this.deviceId);
        output.Put("friendDeviceId", this.friendDeviceId);
        output.Put("friendName", this.friendName);
    }
}
