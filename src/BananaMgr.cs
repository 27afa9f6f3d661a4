using UnityEngine;
using XLua;

/// <summary>
/// The Banana pay channel: the pay server makes an order for the product, then is asked for the
/// order's payment page (CheckBananaHandler), which is opened for the player. The purchase itself
/// is confirmed by the pay server, not here.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class BananaMgr : MonoSingleton<BananaMgr>
{
    public void func_StartEat_hx(string productId)
    {
        QuickSDKPayHandler order = new QuickSDKPayHandler(productId, (bool success, object retBody) =>
        {
            QuickSDKPayHandler.RetBody ret = retBody as QuickSDKPayHandler.RetBody;
            if (!success || ret == null || string.IsNullOrEmpty(ret.orderId))
            {
                MessageVC.Show("下单失败");
                return;
            }
            IAPManager.Inst.orderID = ret.orderId;
            CheckBananaHandler check = new CheckBananaHandler(ret.orderId, OnOrderChecked);
            check.func_Send_hx();
        });
        order.func_Send_hx();
    }

    void OnOrderChecked(bool success, CheckBananaHandler.RetBody ret)
    {
        if (!success || ret == null || string.IsNullOrEmpty(ret.url))
        {
            MessageVC.Show("支付失败");
            return;
        }
        Application.OpenURL(ret.url);
    }
}
