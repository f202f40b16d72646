/*
 * Recycles Message objects: GetMessage pops one or creates a new one, and PutMessage clears all
 * three fields before pushing it back, so no code should keep a returned message.
 */
using System.Collections.Generic;

namespace com.fennerel.Messages
{
    /// <summary>
    /// 消息池：派发后的消息放回池中复用
    /// </summary>
    public static class Message_Pool
    {
        private static Stack<Message> pool = new Stack<Message>();

        public static Message GetMessage()
        {
            return pool.Count > 0 ? pool.Pop() : new Message();
        }

        public static void PutMessage(Message message)
        {
            message.type = null;
            message.data = null;
            message.senter = null;
            pool.Push(message);
        }
    }
}
