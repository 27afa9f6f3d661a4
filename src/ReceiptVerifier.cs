/*
 * Verifies in-app purchase receipts with the server, one at a time. AddReceipt queues a
 * VerifyInfo, and Check starts the next one only when none is in flight. Each attempt sends an
 * iOSCheckPayHandler, whose callback maps the returned code to a success, a retry or a final
 * result. VerifyEnd reports the result to the VerifyDelegate set by Init, clears the busy flag and
 * pulls the next queued receipt, so results arrive in queue order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReceiptVerifier : MonoBehaviour
{
    public interface VerifyDelegate
    {
        void VerifyEnd(VerifyInfo _info, VerifyResult _result, string _detail);
    }

    public enum VerifyResult
    {
        Success = 0,
        INVALID_RECEIPT = 1,
        Failed = 2,
    }
    //点券校验 返回码
    public enum VerifyRetCode
    {
        RET_OK  = 1000,             //成功
        RET_SAVE_DATA_ERROR = 1,    //保存失败
        RET_APP_STORE_ERROR = 10,   //苹果服务器失败
        RET_GS_SERVER_ERROR = 12,   //充值GS服务器异常
        RET_REDIS_NOT_PING = 2,     //Redis服务异常
        RET_CFG_ERROR = 7,          //配置表异常
        RET_DB_DATA_ERROR = 13,     //数据库异常
        RET_RECEIPT_INVALID = 11,   //收据无效(伪造)
        RET_TRANSACTION_USED = 17   //事务重复
    }

    public class VerifyInfo
    {
        public VerifyInfo(string _productId, string _transactionId, string _receipt)
        {
            productId = _productId;
            transactionId = _transactionId;
            receipt = _receipt;
            pollingCount = 0;
        }
        public string productId;
        public string transactionId;
        public string receipt;

        /// <summary>
        /// Counts the requests sent for this receipt. It is set to 1 after the first send and
        /// raised on each retry.
        /// </summary>
        public int pollingCount;
    }
    private VerifyDelegate del;

    bool isVerifying;

    public float pollingInterval = 1f;

    /// <summary>
    /// Sets how many retries follow the first request. With the default of 5 there are at most six
    /// requests, and a retryable reply to the sixth ends the receipt as Failed.
    /// </summary>
    public int maxPollingTimes = 5;

    VerifyInfo currentVerifyInfo;

    Queue<VerifyInfo> verifyQueue = new Queue<VerifyInfo>();

    static ReceiptVerifier _sInst = null;
    /// <summary>
    /// Reuses a ReceiptVerifier found in the scene, or otherwise creates a GameObject carrying one.
    /// The instance is cached in _sInst.
    /// </summary>
    public static ReceiptVerifier Inst
    {
        get
        {
            if (_sInst == null)
            {
                _sInst = FindObjectOfType(typeof(ReceiptVerifier)) as ReceiptVerifier;
            }
            if (_sInst == null)
            {
                var obj = new GameObject("ReceiptVerifier");
                _sInst = obj.AddComponent<ReceiptVerifier>();
                Debug.Log("Could not locate an ReceiptVerifier object. It was Generated Automaticly.");

            }
            return _sInst;
        }
    }

    /// <summary>
    /// Without a delegate, outcomes are only logged.
    /// </summary>
    public void Init(VerifyDelegate _del)
    {
        del = _del;
    }

    public void AddReceipt(VerifyInfo _info)
    {

        Debug.LogFormat("ReceiptVerifier AddRecept {0}", _info.transactionId);
        verifyQueue.Enqueue(_info);
        Check();
    }

    private void Check()
    {
        // Only one receipt is verified at a time. Later receipts wait in verifyQueue until
        // VerifyEnd calls Check again.
        if (isVerifying)
        {
            return;
        }

        if (verifyQueue.Count > 0)
        {
            isVerifying = true;
            StartVerify(verifyQueue.Dequeue());
        }
    }

    private void StartVerify(VerifyInfo _info)
    {
        currentVerifyInfo = _info;
        Debug.LogFormat("StartVerify {0}", _info.transactionId);
        SendVerifyRequest(_info);
        _info.pollingCount = 1;
    }

    private void ContinueVerify()
    {
        // Trace with maxPollingTimes 5: at counts 1 to 5 each call sends one more request and
        // steps the count. Once the count reaches 6, the next retry ends as Failed.
        if (currentVerifyInfo.pollingCount > maxPollingTimes)
        {
            VerifyEnd(VerifyResult.Failed, string.Empty);
        }
        else
        {
            Debug.LogFormat("ContinueVerify {0}", currentVerifyInfo.transactionId);
            SendVerifyRequest(currentVerifyInfo);
            currentVerifyInfo.pollingCount++;
        }

    }

    private void VerifyEnd(VerifyResult _result, string _detail)
    {
        Debug.LogFormat("VerifyEnd {0} result={1}", currentVerifyInfo.transactionId, _result.ToString());
        if (del != null)
        {
            // The delegate runs while isVerifying is still true. A receipt added from inside the
            // delegate is therefore only queued, and the Check below starts it.
            del.VerifyEnd(currentVerifyInfo, _result, _detail);
        }

        // The flag must be cleared before Check, or Check would return early and the queue would
        // stall.
        isVerifying = false;
        Check();
    }


    private void SendVerifyRequest(VerifyInfo _info)
    {
        iOSCheckPayHandler handler = new iOSCheckPayHandler(_info, VerifyCallback);
        handler.func_Send_hx();
    }

    private void VerifyCallback(bool success, int statusCode)
    {
        // A transport failure ends the receipt at once, with no retry.
        if (!success)
        {
            VerifyEnd(VerifyResult.Failed, string.Empty);
            return;
        }

        // success
        VerifyRetCode iPayRetCode = (VerifyRetCode)statusCode;
        // Codes 10 and 1 are retried. Codes 11 and 17 end the receipt as INVALID_RECEIPT. Any
        // other value, including one the enum does not name, ends as Failed with the code's text
        // as the detail.
        switch (iPayRetCode)
        {
            case VerifyRetCode.RET_OK:
                // 本地完成
                VerifyEnd(VerifyResult.Success, iPayRetCode.ToString());
                break;
            case VerifyRetCode.RET_APP_STORE_ERROR:
            case VerifyRetCode.RET_SAVE_DATA_ERROR:
                // 继续
                ContinueVerify();
                break;

            case VerifyRetCode.RET_RECEIPT_INVALID:
            case VerifyRetCode.RET_TRANSACTION_USED:
                // 结束
                VerifyEnd(VerifyResult.INVALID_RECEIPT, iPayRetCode.ToString());
                break;
            default:
                // 结束
                VerifyEnd(VerifyResult.Failed, iPayRetCode.ToString());
                break;
        }
    }
}
