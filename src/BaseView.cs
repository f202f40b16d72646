/*
 * Panel base class; BaseContent.Bind assigns messageManager before it calls Init.
 */
using UnityEngine;
using com.fennerel.Messages;

/// <summary>
/// 面板基类：每个面板有自己的消息管理
/// </summary>
public class BaseView : MonoBehaviour
{
    public MessageManager messageManager;

    public virtual void Init()
    {
    }

    public virtual void Update()
    {
    }
}
