/*
 * Per-owner event queue. Listeners are held as one combined delegate per type, and Dispatcher only
 * enqueues. UpdateMessage later calls the matching listeners and hands each message back to
 * Message_Pool. A message whose type has no listener is dropped and recycled without any error.
 */
using System;
using System.Collections.Generic;

namespace com.fennerel.Messages
{
    /// <summary>
    /// 消息管理：Dispatcher 把消息排队，UpdateMessage 每帧把排队的消息派发给该类型的监听者
    /// </summary>
    public class MessageManager
    {
        private Dictionary<string, Action<Message>> listeners = new Dictionary<string, Action<Message>>();
        private Queue<Message> messages = new Queue<Message>();

        public void AddListener(string type, Action<Message> listener)
        {
            Action<Message> old;
            listeners.TryGetValue(type, out old);
            // On a missing key old is null and null + listener is just listener; a second
            // AddListener for the same type makes both run in the order they were added.
            listeners[type] = old + listener;
        }

        public void Dispatcher(string type)
        {
            Message message = Message_Pool.GetMessage();
            message.type = type;
            Dispatcher(message);
        }

        public void Dispatcher(Message message)
        {
            messages.Enqueue(message);
        }

        public void UpdateMessage()
        {
            //只派发本帧之前排队的消息，监听者新发的消息留到下一帧
            for (int count = messages.Count; count > 0; count--)
            {
                Message message = messages.Dequeue();
                Action<Message> listener;
                if (listeners.TryGetValue(message.type, out listener))
                {
                    listener(message);
                }
                Message_Pool.PutMessage(message);
            }
        }
    }
}
