/*
 * Maps a system message row to and from the backend table, after the base fields. The row holds
 * content, type, time and an isShow flag.
 */
using UnityEngine;
using cn.bmob.io;
using cn.bmob.exception;

public class SystemMessageData : LiveTable
{ 
    public string messageContent;
    public string messageType;
    public float messageTime;
  
    public bool isShow;

    public override void readFields(BmobInput input)
    {
        base.readFields(input);
        this.messageContent = input.getString("messageContent");
        this.messageType = input.getString("messageType");
        // messageTime is narrowed from double to float on read and widened back on write, so large
        // values can lose precision.
        this.messageTime = (float)input.getDouble("messageTime").Get();
        this.isShow = input.getBoolean("isShow").Get();
    }
    public override void write(BmobOutput output, bool all)
    {
        base.write(output, all);
        output.Put("messageContent", this.messageContent);
        output.Put("messageType", this.messageType);
        output.Put("messageTime", (double)this.messageTime);
        output.Put("isShow", this.isShow);
    }
}
