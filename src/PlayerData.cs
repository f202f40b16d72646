/*
 * Maps a player's stored profile to and from the backend table by column name. The profile holds
 * the name, gold, play counts, current skin and total paid.
 */
using UnityEngine;
using cn.bmob.io;
using cn.bmob.exception;
public class PlayerData : LiveTable
{

    public string deviceId;
    /// <summary>
    /// 昵称
    /// </summary>
    public string playerName;

    public int gold;

    public int playCount;

    public int killAllCount;

    public int bestCount;

    public string currSkinNo;

    public float payAll;

    public override void readFields(BmobInput input)
    {
        base.readFields(input);
        this.deviceId = input.getString("deviceId");
        this.playerName = input.getString("playerName");
        // Numbers arrive as doubles and are cast, which truncates any fraction toward zero. For
        // example, 12.9 gold reads as 12.
        this.gold = (int)input.getDouble("gold").Get();
        this.playCount = (int)input.getDouble("playCount").Get();
        this.killAllCount = (int)input.getDouble("killAllCount").Get();
        this.bestCount = (int)input.getDouble("bestCount").Get();
        // The column is named CurrSkinNo with a capital C while the field is currSkinNo, and write
        // uses the same column name.
        this.currSkinNo = input.getString("CurrSkinNo");
        this.payAll = (float)input.getDouble("payAll").Get();
    }

    public override void write(BmobOutput output, bool all)
    {
        base.write(output, all);
        output.Put("deviceId", this.deviceId);
        output.Put("playerName", this.playerName);
        output.Put("gold", this.gold);
        output.Put("playCount", this.playCount);
        output.Put("killAllCount", this.killAllCount);
        output.Put("bestCount", this.bestCount);
        output.Put("CurrSkinNo", this.currSkinNo);
        // payAll is widened back to double to match how readFields reads it.
        output.Put("payAll", (double)this.payAll);
    }
}
