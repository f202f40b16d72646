/*
 * A logic object keeps the panel and the content queue it was bound to; Bind stores both before
 * OnStart, so overrides can use them.
 */
using com.fennerel.Messages;

/// <summary>
/// 逻辑基类：持有绑定的面板和内容的消息管理
/// </summary>
public class BaseLogic
{
    public BaseView baseView;
    public MessageManager messageManager;

    public void Bind(BaseView view, MessageManager contentMessageManager)
    {
        baseView = view;
        messageManager = contentMessageManager;
        OnStart();
    }

    protected virtual void OnStart()
    {
    }
}
