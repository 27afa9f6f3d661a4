/*
 * Bridges App Store purchases between the game and native iOS code through a single MonoBehaviour
 * reached via Inst. Init stores the delegate that receives results. The native side then reports
 * each transaction by calling one of the AppStoreIAP_TransactionState methods with a
 * semicolon-separated string. Each of those methods parses the string, maps the store product id
 * to a configured entry, passes the fields to the delegate if one is set, and then hides the
 * shared IAP loading view.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;


public class AppStoreIAP : MonoBehaviour
{
    /// <summary>
    /// Returns the cached instance if there is one, otherwise the first AppStoreIAP found in the
    /// scene, otherwise a new GameObject carrying one, so callers never receive null.
    /// </summary>
    public static AppStoreIAP Inst
    {
        get
        {
            if (_sInst == null)
            {
                _sInst = (FindObjectOfType(typeof(AppStoreIAP)) as AppStoreIAP);
            }

            if (_sInst == null)
            {
                GameObject go = new GameObject("AppStoreIAP");
                _sInst = go.AddComponent<AppStoreIAP>();

                Debug.Log("Could not locate an AppStoreIAP object. It was Generated Automaticly.");
            }

            return _sInst;
        }
    }

    /// <summary>
    /// Receiver of transaction results, set by Init; while it is null, the callbacks only hide the
    /// loading view.
    /// </summary>
    private AppStoreIAPDelegate del{ set; get; }

    public void Init(AppStoreIAPDelegate _del)
    {
        Debug.Log("APPStoreIAP:Init()");

        del = _del;
        if (Application.platform == RuntimePlatform.IPhonePlayer)//针对移动端
        {
        }
    }

    public void BuyProduct(string _productId)
    {
        Debug.LogFormat("APPStoreIAP:BuyProduct({0})", _productId);
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }
    public void FinishTransaction(string _transactionId)
    {
        Debug.LogFormat("APPStoreIAP:FinishTransaction({0})", _transactionId);
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    // Called from XCode
    public void AppStoreIAP_TransactionStatePurchased(string _msg)
    {
        // The limit of 3 keeps any further semicolons inside the receipt: "p1;t1;a;b" gives
        // product "p1", transaction "t1" and receipt "a;b".
        string[] _tmp_Data = _msg.Split(";".ToCharArray(), 3);
        // A message with fewer than three parts is logged and dropped before the loading view is
        // hidden.
        if (_tmp_Data.Length != 3)
        {
            Debug.LogErrorFormat("Unexpected purchase data : {0}", _msg);
            return;
        }

        // The first field is the store-side pay id; the delegate receives the id of the matching
        // config entry instead.
        class_Config_IAPTable_hx.class_Entry_hx iapInfo = ConfigManager.Inst.config_IAPTable.Findpayid(_tmp_Data[0]);
        string _unityProductId = iapInfo.id;
        string _transactionId = _tmp_Data[1];//交易ID
        string _transactionReceipt = _tmp_Data[2];

        if (del != null)
        {
            del.TransactionStatePurchased(_unityProductId, _transactionId, _transactionReceipt);
        }

        CommonObjects.Inst.iapLoading.Component.gameObject.SetActive(false);
    }


    public void DisplayProduct(string _msg)
    {
        Debug.Log("AppstorelAP:" + _msg);
        string[] productsInfoArray = _msg.Split(",".ToCharArray());
    }

    // Called from XCode
    public void AppStoreIAP_TransactionStateRestored(string _msg)
    {
        // Same format and split limit as purchases: product id, transaction id, then a receipt
        // that may contain semicolons.
        string[] _tmp_Data = _msg.Split(";".ToCharArray(), 3);
        if (_tmp_Data.Length != 3)
        {
            Debug.LogErrorFormat("Unexpected purchase data : {0}", _msg);
            return;
        }

        class_Config_IAPTable_hx.class_Entry_hx iapInfo = ConfigManager.Inst.config_IAPTable.Findpayid(_tmp_Data[0]);
        string _unityProductId = iapInfo.id;
        string _transactionId = _tmp_Data[1];//交易ID
        string _transactionReceipt = _tmp_Data[2];

        if (del != null)
        {
            del.TransactionStateRestored(_unityProductId, _transactionId, _transactionReceipt);
        }

        CommonObjects.Inst.iapLoading.Component.gameObject.SetActive(false);
    }


    public void AppStoreIAP_TransactionStateFailed(string _msg)
    {
        // This split has no limit, so a failure reason that contains a semicolon yields more than
        // four parts and the message is rejected.
        string[] tmp_Data = _msg.Split(";".ToCharArray());
        if (tmp_Data.Length != 4)
        {
            Debug.LogErrorFormat("Unexpected purchase data : {0}", _msg);
            return;
        }

        class_Config_IAPTable_hx.class_Entry_hx iapInfo = ConfigManager.Inst.config_IAPTable.Findpayid(tmp_Data[0]);
        string _unityProductId = iapInfo.id;
        string _transactionId = tmp_Data[1];//交易ID
        string _failureReason = tmp_Data[2];//错误描述
        // Convert.ToInt32 throws a FormatException if the last field is not a whole number.
        int _errorCode = Convert.ToInt32(tmp_Data[3]);//错误代码

        if (del != null)
        {
            del.TransactionStateFailed(_unityProductId, _transactionId, _failureReason, _errorCode);
        }

        CommonObjects.Inst.iapLoading.Component.gameObject.SetActive(false);
    }


    public void AppStoreIAP_TransactionStateDeferred(string _msg)
    {
        // Deferred messages carry exactly two fields, the product id and the transaction id, with
        // no receipt.
        string[] tmp_Data = _msg.Split(";".ToCharArray());
        if (tmp_Data.Length != 2)
        {
            Debug.LogErrorFormat("Unexpected purchase data : {0}", _msg);
            return;
        }

        class_Config_IAPTable_hx.class_Entry_hx iapInfo = ConfigManager.Inst.config_IAPTable.Findpayid(tmp_Data[0]);
        string _unityProductId = iapInfo.id;
        string _transactionId = tmp_Data[1];

        if (del != null)
        {
            del.TransactionStateDeferred(_unityProductId, _transactionId);
        }

        CommonObjects.Inst.iapLoading.Component.gameObject.SetActive(false);
    }

    static AppStoreIAP _sInst = null;
}
