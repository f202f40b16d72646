/*
 * Holds gameplay tuning constants: matchmaking wait, player cap, prop and weapon counts, movement
 * speed effects, joystick rest value and default field-of-view sizes. All are C# const, so their
 * values are compiled into each caller and a change needs a rebuild of every assembly that reads
 * them.
 */
using UnityEngine;

public class LiveConfig {
    public const int LIVE_MAX_MATCHINGWAITTIME = 10;//匹配人数等待时间
    public const int LIVE_MAX_PLAYER = 20;
    public const float LIVE_REFRESH_PROPS_TIME = 0.05f;//道具协程刷新时间间隔
    public const int LIVE_PROPS_COUNT = 40;//道具数量

    public const float LIVE_STRENGTH_VALUE = 0.08f;//力量值
    public const float LIVE_HEALTH_VALUE = 0;//生命值
    public const float LIVE_DEFAULT_MOVESPEED = 4;//默认移动速度
    public const float LIVE_MOVESPEED_PROPS_VALUE = 0.05f;//移动速度道具效果值
    public const float LIVE_MOVESPEED_PROPS_VALUE_MAX = 1.8f;//移动速度道具效果值
    public const float LIVE_MOVESPEED_STRENGTH_VALUE = 0.30f;//移动速度力量效果值
    public const float LIVE_MOVESPEED_STRENGTH_VALUE_MAX = 0.30f;//移动速度力量效果值
    public const int LIVE_WEAPONS_COUNT = 25;//武器道具数量

    public const float LIVE_RIGHT_JOYSTICK_MOVE_MIN = 0.2f;//虚拟摇杆x轴静止时值


    public const float LIVE_PROPS_Y_VALUE = 0.5f;//道具生成Y坐标值

    public const int LIVE_PLAYER_FIELDHEIGH = 18;//默认玩家视野高度
    public const int LIVE_PLAYER_FIELDRADIUS = 8;//默认玩家视野半径
    public const int LIVE_PLAYER_FIELDANGLE = 100;//默认玩家视野角度大小
}
