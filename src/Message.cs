/*
 * One queued event: type routes it to listeners and data carries its payload.
 */
using UnityEngine;

namespace com.fennerel.Messages
{
    /// <summary>
    /// 消息：类型、数据和发送者
    /// </summary>
    public class Message
    {
        public string type;
        public object data;
        public GameObject senter;
    }
}
