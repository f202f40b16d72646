/// <summary>
/// 服务回复消息的数据
/// </summary>
public class ServiceData
{
    public object data;
}
