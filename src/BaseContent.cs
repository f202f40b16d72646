/*
 * Binds logic objects to scene panels and pumps their message queues. Bind gives a TView found in
 * the scene its own queue and runs Init, then starts a new TLogic that shares the content's queue.
 * UpdateMessage drains the content queue, then each panel's queue in bind order, then the
 * service's queue.
 */
using System.Collections.Generic;
using UnityEngine;
using com.fennerel.Messages;

/// <summary>
/// 内容基类：绑定逻辑和面板，并每帧派发内容、面板和服务的消息
/// </summary>
public class BaseContent
{
    public MessageManager messageManager = new MessageManager();
    private List<BaseView> views = new List<BaseView>();

    public BaseContent()
    {
        // BindEvent runs inside the base constructor, so a subclass override runs before the
        // subclass constructor body.
        BindEvent();
    }

    protected virtual void BindEvent()
    {
    }

    /// <summary>
    /// 在场景中找到面板，给它自己的消息管理并初始化，再创建逻辑并启动
    /// </summary>
    protected void Bind<TLogic, TView>() where TLogic : BaseLogic, new() where TView : BaseView
    {
        // FindObjectOfType gives null when no such panel is active, and the next line then throws.
        TView view = (TView)GameObject.FindObjectOfType(typeof(TView));
        view.messageManager = new MessageManager();
        view.Init();
        views.Add(view);
        new TLogic().Bind(view, messageManager);
    }

    public void UpdateMessage()
    {
        messageManager.UpdateMessage();
        foreach (BaseView view in views)
        {
            view.messageManager.UpdateMessage();
        }
        ServiceManager.GetInsctance().GetService().MessageManager.UpdateMessage();
    }
}
