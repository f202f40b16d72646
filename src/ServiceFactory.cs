/*
 * Maps a service name to a new backend; any name other than "Bmob" throws ArgumentException.
 */
using System;
/// <summary>
/// 按名称创建服务
/// </summary>
public class ServiceFactory
{
    public static BaseService GetService(string serviceName)
    {
        if (serviceName == "Bmob")
        {
            return new BmobService();
        }
        throw new ArgumentException("未知服务：" + serviceName);
    }
}
