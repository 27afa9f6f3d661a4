/*
 * Routes in-game purchases to one of several payment channels chosen by eatMethod, and reports
 * success to the caller through the shared del callback. On the Apple path, AppStoreIAP calls back
 * into the transaction methods and the receipt is handed to ReceiptVerifier. VerifyEnd then runs a
 * server check through DoPayCheck, and only after that is the store transaction finished. The BT
 * and Quick SDK paths go straight to DoPayCheck from the SDK callback, while LYPay polls the
 * server with the OnPaySuc coroutine. Init must run before any Apple purchase so both singletons
 * have this object as their delegate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using XLua;


[Hotfix(HotfixFlag.Stateless)]
public class IAPManager : MonoBehaviour, AppStoreIAPDelegate, ReceiptVerifier.VerifyDelegate
{
    /// <summary>
    /// Guards Init so the store and verifier delegates are registered only once, even if Init is
    /// called again.
    /// </summary>
    private bool inited = false;
    /// <summary>
    /// Holds only the latest caller's callback. Each Apple, LYPay, BT or Quick purchase replaces
    /// it, and the later server checks call whatever is stored here when they succeed.
    /// </summary>
    public BuyProductDelegate del;//支付成功回调
    /// <summary>
    /// Selects the payment channel in func_BuyProduct_hx and, in DoPayCheck, whether the App Store
    /// transaction is finished after the server reply.
    /// </summary>
    public EatMethod eatMethod;
    /// <summary>
    /// Sent to the charge-success statistic when LYPay polling ends.
    /// </summary>
    public string orderID = "000";
    /// <summary>
    /// Handle of the running LYPay polling coroutine, kept so a new LYPay purchase can stop the
    /// previous poll before starting another.
    /// </summary>
    private Coroutine CXpay;
    /// <summary>
    /// Loop flag of the polling coroutine; it stays true until elapse passes waitTime.
    /// </summary>
    public bool isCXpay = false;
    public float waitTime = 5f;
    /// <summary>
    /// Grows by one frame's Time.deltaTime per polling pass, not by the seconds waited, and is
    /// reset to zero when polling stops.
    /// </summary>
    public float elapse = 0f;



    /// <summary>
    /// Seconds to wait before each successive poll: 1, 1, 3, 3, 5, 5, 10, 15, 30, then 30 for every
    /// poll after the last entry.
    /// </summary>
    private float[] index = new float[] { 1, 1, 3, 3, 5, 5, 10, 15, 30, 30 };

    public enum EatMethod
    {
        Apple, Banana, BT, LYPay, Quick
    }

    private static IAPManager _sInst = null;
    /// <summary>
    /// Returns the cached instance, otherwise one found in the scene, otherwise a new GameObject
    /// with the component added, so callers never get null.
    /// </summary>
    public static IAPManager Inst
    {
        get
        {
            if (_sInst == null)
            {
                _sInst = FindObjectOfType(typeof(IAPManager)) as IAPManager;
            }

            if (_sInst == null)
            {
                GameObject _cmp = new GameObject("IAPManager");
                _sInst = _cmp.AddComponent<IAPManager>();
                Debug.Log("Could not locate an IAPManager object. It was Generated Automaticly.");
            }

            return _sInst;
        }
    }

    ///支付成功回调
    public delegate void BuyProductDelegate(bool _success);

    /// <summary>
    /// Passes this object as the delegate to AppStoreIAP and ReceiptVerifier; the Apple transaction
    /// and verification callbacks below reach this object only after this has run.
    /// </summary>
    public void Init()
    {
        if (!inited)
        {
            inited = true;

            AppStoreIAP.Inst.Init(this); //买苹果内购
            ReceiptVerifier.Inst.Init(this); //验证
        }
    }

    //购买物品
    public void func_BuyProduct_hx(string _productId, BuyProductDelegate _del = null)
    {
        Debug.Log("eatMethod:" + eatMethod);
        // Apple and the three SDK channels store _del for later, while Banana hands the product to
        // BananaMgr and leaves del untouched.
        switch (eatMethod)
        {
            case EatMethod.Apple:
                // Maps the game product id to its table entry, whose payid is the id sent to the
                // store; the loading overlay is shown before buying.
                class_Config_IAPTable_hx.class_Entry_hx info = ConfigManager.Inst.config_IAPTable.FindGoods(_productId);
                CommonObjects.Inst.iapLoading.Component.gameObject.SetActive(true);
                // Set before BuyProduct so the callback is already in place when the store reports
                // back.
                this.del = _del;              
                AppStoreIAP.Inst.BuyProduct(info.payid); //开始购买
                break;
            case EatMethod.Banana:
                MonoSingleton<BananaMgr>.instance.func_StartEat_hx(_productId);
                break;
            case EatMethod.LYPay:
                Debug.Log("_productId:" + _productId);
                // LYPay gives the SDK no callback, so success is learned only through the polling
                // coroutine started next.
                SDkManager.Inst.Pay(_productId, null);
                // Stopping the old poll first keeps at most one LYPay poll started from this
                // method running.
                if (CXpay != null)
                    StopCoroutine(CXpay);
                CXpay = StartCoroutine(OnPaySuc());
                this.del = _del;
                break;
            case EatMethod.BT:
                // BT and Quick both pass BTsdkPay, so their result is confirmed by the same server
                // check.
                SDkManager.Inst.Pay(_productId, BTsdkPay);
                this.del = _del;
                break;
            case EatMethod.Quick:
                SDkManager.Inst.Pay(_productId, BTsdkPay);
                this.del = _del;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Polls the server for an LYPay result with growing delays taken from index. Each successful
    /// reply, not just the first, calls del(true). The loop ends on the first pass where elapse,
    /// which gains one frame's deltaTime per pass, exceeds waitTime.
    /// </summary>
    IEnumerator OnPaySuc()
    {
        isCXpay = true;
        int i = 0;
        while (isCXpay)
        {

            elapse += Time.deltaTime;
            yield return new WaitForSeconds(index[i]);
            i++;
            // Clamps i at the last index so waits stay at 30 seconds instead of running past the
            // end of the array.
            if (i > index.Length - 1)
            {
                i = index.Length - 1;
            }
            // Uses the fixed "ly" identifier rather than a transaction id; on success it logs the
            // returned gold and the player's stored gold before calling del.
            CheckPayHandler cph = new CheckPayHandler("ly", (bool success, object retBody) =>
            {
                CheckPayHandler.RetBody res = (CheckPayHandler.RetBody)retBody;
                if (success)
                {

                    Debug.Log("CB :record.gold:" + res.resource["gold"]);
                    Debug.Log("CB:RecordManager.Inst.playerRecord.gold:" + RecordManager.Inst.playerRecord.gold);
                    if (del != null)
                    {
                        Inst.del(true);
                    }

                }
            });
            cph.func_Send_hx();
            // The check for this pass has already been sent, so the final pass still queries the
            // server before the loop ends.
            if (elapse > waitTime)
            {
                isCXpay = false;
                elapse = 0f;
            }
        }
        // Reported once polling stops, whether or not any check succeeded.
        MonoSingleton<DataStatistics>.instance.OnChargeSuccess(Inst.orderID);

    }

    /// <summary>
    /// String overload that shares the coroutine's name; StartCoroutine(OnPaySuc()) resolves to the
    /// parameterless iterator.
    /// </summary>
    public void OnPaySuc(string ly)
    {
        Debug.Log("LY支付:" + ly);
    }

    /// <summary>
    /// SDK payment callback; the pay value is not read, and the server check uses the fixed id
    /// "SYNC".
    /// </summary>
    public void BTsdkPay(int pay)
    {
        DoPayCheck("SYNC");
    }

    public void TransactionStateDeferred(string _productId, string _transactionId)
    {

    }

    /// <summary>
    /// Queues the receipt for ReceiptVerifier, which answers later through VerifyEnd; the
    /// charge-request statistic is recorded only when the product exists in the IAP table.
    /// </summary>
    public void TransactionStatePurchased(string _productId, string _transactionId, string _receipt)
    {
        ReceiptVerifier.Inst.AddReceipt(new ReceiptVerifier.VerifyInfo(_productId, _transactionId, _receipt));
        class_Config_IAPTable_hx.class_Entry_hx info = ConfigManager.Inst.config_IAPTable.FindGoods(_productId);
        if (info != null)
        {
            MonoSingleton<DataStatistics>.instance.OnChargeRequest(_transactionId, _productId, info.pay, "CNY", info.normal, NetConfigManager.Inst.channel);
        }
    }

    /// <summary>
    /// Restored transactions take the same path as new purchases, so they are verified and checked
    /// with the server again.
    /// </summary>
    public void TransactionStateRestored(string _productId, string _transactionId, string _receipt)
    {
        ReceiptVerifier.Inst.AddReceipt(new ReceiptVerifier.VerifyInfo(_productId, _transactionId, _receipt));

        class_Config_IAPTable_hx.class_Entry_hx info = ConfigManager.Inst.config_IAPTable.FindGoods(_productId);
        if (info != null)
            MonoSingleton<DataStatistics>.instance.OnChargeRequest(_transactionId, _productId, info.pay, "CNY", info.normal, NetConfigManager.Inst.channel);
    }

    /// <summary>
    /// Reports the failure to the feedback helper and as a TalkingData event, then tells the
    /// player; del is not called.
    /// </summary>
    public void TransactionStateFailed(string _productId, string _transactionId, string _errDescription, int _errCode)
    {
        BugoutHelper.feedbackWithMessage(string.Format("IAP_TransactionStateFailed;{0};{1}", _errDescription, _errCode));

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("productId", _productId);
        dic.Add("description", _errDescription);
        dic.Add("code", _errCode);
        TalkingDataGA.OnEvent("IAP_Failed", dic);

        MessageVC.Show("购买失败");
    }

    /// <summary>
    /// Success runs the server check and reports the charge. An invalid receipt finishes the store
    /// transaction without any reward, and Failed only informs the player, leaving the transaction
    /// unfinished.
    /// </summary>
    public void VerifyEnd(ReceiptVerifier.VerifyInfo _info, ReceiptVerifier.VerifyResult _result, string _detail)
    {
        Debug.LogFormat("VerifyEnd _result = {0}", _result.ToString());

        if (_result == ReceiptVerifier.VerifyResult.Success)
        {
            DoPayCheck(_info.transactionId);
            MonoSingleton<DataStatistics>.instance.OnChargeSuccess(_info.transactionId);
        }
        else if (_result == ReceiptVerifier.VerifyResult.INVALID_RECEIPT)
        {
            AppStoreIAP.Inst.FinishTransaction(_info.transactionId);
        }
        else if (_result == ReceiptVerifier.VerifyResult.Failed)
        {
            MessageVC.Show("订单验证失败，请稍后再试");
        } 
    }

    /// <summary>
    /// Asks the server to confirm a payment by id; on success it calls del(true) and shows a
    /// success message. When eatMethod is Apple, the transaction is finished after the reply
    /// whether or not the check succeeded.
    /// </summary>
    public void DoPayCheck(string _transactionId)
    {
        //支付校验
        CheckPayHandler cph = new CheckPayHandler(_transactionId, (bool success, object retBody) =>
        {
            if (success)
            {
                if (del != null)
                {
                    del(true);
                }
                MessageVC.Show("购买成功");
            }
            if (eatMethod == EatMethod.Apple)
            {
                AppStoreIAP.Inst.FinishTransaction(_transactionId);
            }
        });
        cph.func_Send_hx();
    }

    //苹果支付成功传入参数
    public void VerifyTest()
    {
        // Feeds a fixed sample receipt with fixed product and transaction ids into
        // ReceiptVerifier, so VerifyEnd and DoPayCheck run without a store purchase.
        string receipt = "{\n\t" +
                        "\"signature\" = \"A0CFCdlAVc3TPbOAmnRXtPj5peNnKvhTx2Jasks0DJn6FOPIVgt" +
                        "qa5ttJPRuPISQJJ4HXc+J9wocj+Xu1xPgQLPlkgCr0e/9epEyXaFLUWVcq3DfhOyPGVUt0YBF" +
                        "Kt29GNwhjlUoiqppYZj/gEidY5N/bKOCCQclbeiI2rTB2swMlAI+WT8vssRvy6peX0YUyQlG2H" +
                        "bkZR/bKEIWOGx9Fh0GYduKp1KhLGtKd/zYxLk5fMb/QToW5sO1E3utBU42nklyTrOBA4ZH7mVK" +
                        "9t6UKUYTNLgKfaPuWWzJ6Q8KucIcPhp1JQg0snuI9wXp6yJM87sPEpbis1UwKi/h8cl+OHkAAAW" +
                        "AMIIFfDCCBGSgAwIBAgIIDutXh+eeCY0wDQYJKoZIhvcNAQEFBQAwgZYxCzAJBgNVBAYTAlVTMR" +
                        "MwEQYDVQQKDApBcHBsZSBJbmMuMSwwKgYDVQQLDCNBcHBsZSBXb3JsZHdpZGUgRGV2ZWxvcGVyIF" +
                        "JlbGF0aW9uczFEMEIGA1UEAww7QXBwbGUgV29ybGR3aWRlIERldmVsb3BlciBSZWxhdGlvbnMgQ2" +
                        "VydGlmaWNhdGlvbiBBdXRob3JpdHkwHhcNMTUxMTEzMDIxNTA5WhcNMjMwMjA3MjE0ODQ3WjCBiT" +
                        "E3MDUGA1UEAwwuTWFjIEFwcCBTdG9yZSBhbmQgaVR1bmVzIFN0b3JlIFJlY2VpcHQgU2lnbmluZz" +
                        "EsMCoGA1UECwwjQXBwbGUgV29ybGR3aWRlIERldmVsb3BlciBSZWxhdGlvbnMxEzARBgNVBAoMCk" +
                        "FwcGxlIEluYy4xCzAJBgNVBAYTAlVTMIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEApc" +
                        "+B/SWigVvWh+0j2jMcjuIjwKXEJss9xp/sSg1Vhv+kAteXyjlUbX1/slQYncQsUnGOZHuCzom6Sd" +
                        "YI5bSIcc8/W0YuxsQduAOpWKIEPiF41du30I4SjYNMWypoN5PC8r0exNKhDEpYUqsS4+3dH5gVkD" +
                        "UtwswSyo1IgfdYeFRr6IwxNh9KBgxHVPM3kLiykol9X6SFSuHAnOC6pLuCl2P0K5PB/T5vysH1PKmPU" +
                        "hrAJQp2Dt7+mf7/wmv1W16sc1FJCFaJzEOQzI6BAtCgl7ZcsaFpaYeQEGgmJjm4HRBzsApdxXPQ33Y" +
                        "72C3ZiB7j7AfP4o7Q0/omVYHv4gNJIwIDAQABo4IB1zCCAdMwPwYIKwYBBQUHAQEEMzAxMC8GCCsGAQ" +
                        "UFBzABhiNodHRwOi8vb2NzcC5hcHBsZS5jb20vb2NzcDAzLXd3ZHIwNDAdBgNVHQ4EFgQUkaSc/MR2t5+g" +
                        "ivRN9Y82Xe0rBIUwDAYDVR0TAQH/BAIwADAfBgNVHSMEGDAWgBSIJxcJqbYYYIvs67r2R1nFUlSjtzCCAR" +
                        "4GA1UdIASCARUwggERMIIBDQYKKoZIhvdjZAUGATCB/jCBwwYIKwYBBQUHAgIwgbYMgbNSZWxpYW5jZSBv" +
                        "biB0aGlzIGNlcnRpZmljYXRlIGJ5IGFueSBwYXJ0eSBhc3N1bWVzIGFjY2VwdGFuY2Ugb2YgdGhlIHRoZW" +
                        "4gYXBwbGljYWJsZSBzdGFuZGFyZCB0ZXJtcyBhbmQgY29uZGl0aW9ucyBvZiB1c2UsIGNlcnRpZmljYXRl" +
                        "IHBvbGljeSBhbmQgY2VydGlmaWNhdGlvbiBwcmFjdGljZSBzdGF0ZW1lbnRzLjA2BggrBgEFBQcCARYqaH" +
                        "R0cDovL3d3dy5hcHBsZS5jb20vY2VydGlmaWNhdGVhdXRob3JpdHkvMA4GA1UdDwEB/wQEAwIHgDAQBg" +
                        "oqhkiG92NkBgsBBAIFADANBgkqhkiG9w0BAQUFAAOCAQEADaYb0y4941srB25ClmzT6IxDMIJf4FzRjb" +
                        "69D70a/CWS24yFw4BZ3+Pi1y4FFKwN27a4/vw1LnzLrRdrjn8f5He5sWeVtBNephmGdvhaIJXnY4wPc" +
                        "/zo7cYfrpn4ZUhcoOAoOsAQNy25oAQ5H3O5yAX98t5/GioqbisB/KAgXNnrfSemM/j1mOC+RNuxTGf" +
                        "8bgpPyeIGqNKX86eOa1GiWoR1ZdEWBGLjwV/1CKnPaNmSAMnBjLP4jQBkulhgwHyvj3XKablbKtYdaG6" +
                        "YQvVMpzcZm8w7HHoZQ/Ojbb9IYAYMNpIr7N4YtRHaLSPQjvygaZwXG56AezlHRTBhL8cTqA==\";\n\t" +
                        "\"purchase-info\" = \"ewoJIm9yaWdpbmFsLXB1cmNoYXNlLWRhdGUtcHN0IiA9ICIyMDE3LTEwLTIxIDAxOj" +
                        "M4OjM5IEFtZXJpY2EvTG9zX0FuZ2VsZXMiOwoJInVuaXF1ZS1pZGVudGlmaWVyIiA9ICI1OTY5ZGQxM2YwOTdk" +
                        "NmIyYjVhYmJkYWU3MDMwMmIzYTA1OGNlNWRiIjsKCSJvcmlnaW5hbC10cmFuc2FjdGlvbi1pZCIgPSAiMTAw" +
                        "MDAwMDM0NTM4OTEwMiI7CgkiYnZycyIgPSAiMiI7CgkidHJhbnNhY3Rpb24taWQiID0gIjEwMDAwMDAzNDUz" +
                        "ODkxMDIiOwoJInF1YW50aXR5IiA9ICIxIjsKCSJvcmlnaW5hbC1wdXJjaGFzZS1kYXRlLW1zIiA9ICIxNTA4" +
                        "NTc1MTE5ODI5IjsKCSJ1bmlxdWUtdmVuZG9yLWlkZW50aWZpZXIiID0gIjc2OEZBM0I2LTlBNTItNDc2MC05" +
                        "MDM1LUZEQzBFNjM0NkY2MCI7CgkicHJvZHVjdC1pZCIgPSAiY3oxIjsKCSJpdGVtLWlkIiA9ICIxMjk4OTAx" +
                        "MjI3IjsKCSJiaWQiID0gImNvbS5za2V0Y2gucHJvamVjdGYiOwoJInB1cmNoYXNlLWRhdGUtbXMiID0gIjE1" +
                        "MDg1NzUxMTk4MjkiOwoJInB1cmNoYXNlLWRhdGUiID0gIjIwMTctMTAtMjEgMDg6Mzg6MzkgRXRjL0dNVCI7" +
                        "CgkiaXMtdHJpYWwtcGVyaW9kIiA9ICJmYWxzZSI7CgkicHVyY2hhc2UtZGF0ZS1wc3QiID0gIjIwMTctMTAt" +
                        "MjEgMDE6Mzg6MzkgQW1lcmljYS9Mb3NfQW5nZWxlcyI7Cgkib3JpZ2luYWwtcHVyY2hhc2UtZGF0ZSIgPSAi" +
                        "MjAxNy0xMC0yMSAwODozODozOSBFdGMvR01UIjsKfQ==\";\n\t" +
                        "\"environment\" = \"Sandbox\";\n\t" +
                        "\"pod\" = \"100\";\n\t" +
                        "\"signing-status\" = \"0\";\n}";
        ReceiptVerifier.Inst.AddReceipt(new ReceiptVerifier.VerifyInfo("cz1", "1000000345389102", receipt));
    }

   

    /// <summary>
    /// Target of ParseReceipt's deserialization; its fields are matched by name to keys in the
    /// parsed text.
    /// </summary>
    [Serializable]
    [Hotfix(HotfixFlag.Stateless)]
    public class iOSReceipt
    {
        public string environment;
        public string pod;
    }

    /// <summary>
    /// Runs from the component's Inspector context menu; it deserializes the same sample receipt
    /// and logs its environment value.
    /// </summary>
    [ContextMenu("Test")]
    public void ParseReceipt()
    {
        string receipt = "{\n\t" +
            "\"signature\" = \"A0CFCdlAVc3TPbOAmnRXtPj5peNnKvhTx2Jasks0DJn6FOPIVgt" +
            "qa5ttJPRuPISQJJ4HXc+J9wocj+Xu1xPgQLPlkgCr0e/9epEyXaFLUWVcq3DfhOyPGVUt0YBF" +
            "Kt29GNwhjlUoiqppYZj/gEidY5N/bKOCCQclbeiI2rTB2swMlAI+WT8vssRvy6peX0YUyQlG2H" +
            "bkZR/bKEIWOGx9Fh0GYduKp1KhLGtKd/zYxLk5fMb/QToW5sO1E3utBU42nklyTrOBA4ZH7mVK" +
            "9t6UKUYTNLgKfaPuWWzJ6Q8KucIcPhp1JQg0snuI9wXp6yJM87sPEpbis1UwKi/h8cl+OHkAAAW" +
            "AMIIFfDCCBGSgAwIBAgIIDutXh+eeCY0wDQYJKoZIhvcNAQEFBQAwgZYxCzAJBgNVBAYTAlVTMR" +
            "MwEQYDVQQKDApBcHBsZSBJbmMuMSwwKgYDVQQLDCNBcHBsZSBXb3JsZHdpZGUgRGV2ZWxvcGVyIF" +
            "JlbGF0aW9uczFEMEIGA1UEAww7QXBwbGUgV29ybGR3aWRlIERldmVsb3BlciBSZWxhdGlvbnMgQ2" +
            "VydGlmaWNhdGlvbiBBdXRob3JpdHkwHhcNMTUxMTEzMDIxNTA5WhcNMjMwMjA3MjE0ODQ3WjCBiT" +
            "E3MDUGA1UEAwwuTWFjIEFwcCBTdG9yZSBhbmQgaVR1bmVzIFN0b3JlIFJlY2VpcHQgU2lnbmluZz" +
            "EsMCoGA1UECwwjQXBwbGUgV29ybGR3aWRlIERldmVsb3BlciBSZWxhdGlvbnMxEzARBgNVBAoMCk" +
            "FwcGxlIEluYy4xCzAJBgNVBAYTAlVTMIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEApc" +
            "+B/SWigVvWh+0j2jMcjuIjwKXEJss9xp/sSg1Vhv+kAteXyjlUbX1/slQYncQsUnGOZHuCzom6Sd" +
            "YI5bSIcc8/W0YuxsQduAOpWKIEPiF41du30I4SjYNMWypoN5PC8r0exNKhDEpYUqsS4+3dH5gVkD" +
            "UtwswSyo1IgfdYeFRr6IwxNh9KBgxHVPM3kLiykol9X6SFSuHAnOC6pLuCl2P0K5PB/T5vysH1PKmPU" +
            "hrAJQp2Dt7+mf7/wmv1W16sc1FJCFaJzEOQzI6BAtCgl7ZcsaFpaYeQEGgmJjm4HRBzsApdxXPQ33Y" +
            "72C3ZiB7j7AfP4o7Q0/omVYHv4gNJIwIDAQABo4IB1zCCAdMwPwYIKwYBBQUHAQEEMzAxMC8GCCsGAQ" +
            "UFBzABhiNodHRwOi8vb2NzcC5hcHBsZS5jb20vb2NzcDAzLXd3ZHIwNDAdBgNVHQ4EFgQUkaSc/MR2t5+g" +
            "ivRN9Y82Xe0rBIUwDAYDVR0TAQH/BAIwADAfBgNVHSMEGDAWgBSIJxcJqbYYYIvs67r2R1nFUlSjtzCCAR" +
            "4GA1UdIASCARUwggERMIIBDQYKKoZIhvdjZAUGATCB/jCBwwYIKwYBBQUHAgIwgbYMgbNSZWxpYW5jZSBv" +
            "biB0aGlzIGNlcnRpZmljYXRlIGJ5IGFueSBwYXJ0eSBhc3N1bWVzIGFjY2VwdGFuY2Ugb2YgdGhlIHRoZW" +
            "4gYXBwbGljYWJsZSBzdGFuZGFyZCB0ZXJtcyBhbmQgY29uZGl0aW9ucyBvZiB1c2UsIGNlcnRpZmljYXRl" +
            "IHBvbGljeSBhbmQgY2VydGlmaWNhdGlvbiBwcmFjdGljZSBzdGF0ZW1lbnRzLjA2BggrBgEFBQcCARYqaH" +
            "R0cDovL3d3dy5hcHBsZS5jb20vY2VydGlmaWNhdGVhdXRob3JpdHkvMA4GA1UdDwEB/wQEAwIHgDAQBg" +
            "oqhkiG92NkBgsBBAIFADANBgkqhkiG9w0BAQUFAAOCAQEADaYb0y4941srB25ClmzT6IxDMIJf4FzRjb" +
            "69D70a/CWS24yFw4BZ3+Pi1y4FFKwN27a4/vw1LnzLrRdrjn8f5He5sWeVtBNephmGdvhaIJXnY4wPc" +
            "/zo7cYfrpn4ZUhcoOAoOsAQNy25oAQ5H3O5yAX98t5/GioqbisB/KAgXNnrfSemM/j1mOC+RNuxTGf" +
            "8bgpPyeIGqNKX86eOa1GiWoR1ZdEWBGLjwV/1CKnPaNmSAMnBjLP4jQBkulhgwHyvj3XKablbKtYdaG6" +
            "YQvVMpzcZm8w7HHoZQ/Ojbb9IYAYMNpIr7N4YtRHaLSPQjvygaZwXG56AezlHRTBhL8cTqA==\";\n\t" +
            "\"purchase-info\" = \"ewoJIm9yaWdpbmFsLXB1cmNoYXNlLWRhdGUtcHN0IiA9ICIyMDE3LTEwLTIxIDAxOj" +
            "M4OjM5IEFtZXJpY2EvTG9zX0FuZ2VsZXMiOwoJInVuaXF1ZS1pZGVudGlmaWVyIiA9ICI1OTY5ZGQxM2YwOTdk" +
            "NmIyYjVhYmJkYWU3MDMwMmIzYTA1OGNlNWRiIjsKCSJvcmlnaW5hbC10cmFuc2FjdGlvbi1pZCIgPSAiMTAw" +
            "MDAwMDM0NTM4OTEwMiI7CgkiYnZycyIgPSAiMiI7CgkidHJhbnNhY3Rpb24taWQiID0gIjEwMDAwMDAzNDUz" +
            "ODkxMDIiOwoJInF1YW50aXR5IiA9ICIxIjsKCSJvcmlnaW5hbC1wdXJjaGFzZS1kYXRlLW1zIiA9ICIxNTA4" +
            "NTc1MTE5ODI5IjsKCSJ1bmlxdWUtdmVuZG9yLWlkZW50aWZpZXIiID0gIjc2OEZBM0I2LTlBNTItNDc2MC05" +
            "MDM1LUZEQzBFNjM0NkY2MCI7CgkicHJvZHVjdC1pZCIgPSAiY3oxIjsKCSJpdGVtLWlkIiA9ICIxMjk4OTAx" +
            "MjI3IjsKCSJiaWQiID0gImNvbS5za2V0Y2gucHJvamVjdGYiOwoJInB1cmNoYXNlLWRhdGUtbXMiID0gIjE1" +
            "MDg1NzUxMTk4MjkiOwoJInB1cmNoYXNlLWRhdGUiID0gIjIwMTctMTAtMjEgMDg6Mzg6MzkgRXRjL0dNVCI7" +
            "CgkiaXMtdHJpYWwtcGVyaW9kIiA9ICJmYWxzZSI7CgkicHVyY2hhc2UtZGF0ZS1wc3QiID0gIjIwMTctMTAt" +
            "MjEgMDE6Mzg6MzkgQW1lcmljYS9Mb3NfQW5nZWxlcyI7Cgkib3JpZ2luYWwtcHVyY2hhc2UtZGF0ZSIgPSAi" +
            "MjAxNy0xMC0yMSAwODozODozOSBFdGMvR01UIjsKfQ==\";\n\t" +
            "\"environment\" = \"Sandbox\";\n\t" +
            "\"pod\" = \"100\";\n\t" +
            "\"signing-status\" = \"0\";\n}";
        iOSReceipt iosReceipt = Newtonsoft.Json.JsonConvert.DeserializeObject<iOSReceipt>(receipt);
        Debug.LogFormat("receipt.environment = {0}", iosReceipt.environment);
    }

    /// <summary>
    /// Runs the server check for a fixed transaction id; with eatMethod set to Apple it also
    /// finishes that transaction.
    /// </summary>
    public void PayCheckTest()
    {
        DoPayCheck("1000000345389102");
    }
}
