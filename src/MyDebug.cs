/// <summary>
/// 调试开关
/// </summary>
public static class MyDebug
{
    public static bool isLog;
}
