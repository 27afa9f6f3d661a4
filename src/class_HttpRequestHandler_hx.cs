using System;
using System.Collections;
using BestHTTP;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using XLua;

/// <summary>
/// Base of every request to the game's servers. A handler fills request (RawData or form fields),
/// names its subAddress and serverType, and receives the reply in func_Handle_hx: the envelope's
/// "status" (SERVER_RET, 1000 = OK) and the raw JSON text of its "body" ("" when absent); its optional
/// "time" (the server's clock, Unix seconds) sets NetConfigManager's server time. The reply
/// always comes in a later frame, never before func_Send_hx returns.
/// </summary>
[Hotfix]
public abstract class class_HttpRequestHandler_hx
{
    public HTTPRequest request = new HTTPRequest(null, HTTPMethods.Post, null);

    public abstract string subAddress { get; }

    public virtual ServerType serverType
    {
        get { return ServerType.LogicServer; }
    }

    public abstract void func_Handle_hx(int statusCode, string jsonStr);

    /// <summary>
    /// The offline reply used in UI test mode. A handler without one reports a server error.
    /// </summary>
    public virtual void FakeHandle()
    {
        Debug.LogWarning(string.Format("{0} has no fake reply", GetType().Name));
        func_Handle_hx((int)SERVER_RET.RET_SERVER_ERROR, string.Empty);
    }

    /// <summary>
    /// Shows the loading panel while the request is out.
    /// </summary>
    public bool showLoading;

    /// <summary>
    /// Requests with showLoading still out; the panel hides when the last one returns.
    /// </summary>
    private static int loadingCount = 0;

    public void func_Send_hx()
    {
        if (showLoading)
        {
            SetLoading(true);
        }

        if (GameManager.Inst.UITest)
        {
            GameManager.Inst.StartCoroutine(FakeHandleLater());
            return;
        }

        Uri uri;
        string address = NetConfigManager.Inst.GetServerAddress(serverType) + subAddress;
        if (!Uri.TryCreate(address, UriKind.Absolute, out uri))
        {
            Debug.LogError(string.Format("{0}: bad server address {1}", GetType().Name, address));
            GameManager.Inst.StartCoroutine(FailLater());
            return;
        }
        request.Uri = uri;
        request.MethodType = HTTPMethods.Post;
        request.Callback = OnRequestFinished;
        request.Send();
    }

    private IEnumerator FakeHandleLater()
    {
        yield return null;
        if (showLoading)
        {
            SetLoading(false);
        }
        FakeHandle();
    }

    private IEnumerator FailLater()
    {
        yield return null;
        if (showLoading)
        {
            SetLoading(false);
        }
        func_Handle_hx((int)SERVER_RET.RET_SERVER_ERROR, string.Empty);
    }

    /// <summary>
    /// A transport failure, an HTTP error or an unreadable envelope is handed on as RET_SERVER_ERROR
    /// with an empty body.
    /// </summary>
    private void OnRequestFinished(HTTPRequest originalRequest, HTTPResponse response)
    {
        if (showLoading)
        {
            SetLoading(false);
        }

        int status = (int)SERVER_RET.RET_SERVER_ERROR;
        string body = string.Empty;
        if (response == null)
        {
            Debug.LogError(string.Format("{0}: request failed: {1}", GetType().Name, originalRequest.Exception != null ? originalRequest.Exception.Message : "no response"));
        }
        else if (!response.IsSuccess)
        {
            Debug.LogError(string.Format("{0}: HTTP {1} {2}", GetType().Name, response.StatusCode, response.Message));
        }
        else
        {
            try
            {
                JObject envelope = JObject.Parse(response.DataAsText);
                JToken statusToken = envelope["status"];
                if (statusToken != null && statusToken.Type == JTokenType.Integer)
                {
                    status = statusToken.Value<int>();
                    JToken bodyToken = envelope["body"];
                    body = bodyToken == null ? string.Empty : bodyToken.ToString(Formatting.None);
                    // The server's clock, when the reply tells it, sets the simulated server time.
                    JToken timeToken = envelope["time"];
                    if (timeToken != null && timeToken.Type == JTokenType.Integer)
                    {
                        NetConfigManager.Inst.SetServerTime(timeToken.Value<long>());
                    }
                }
                else
                {
                    Debug.LogError(string.Format("{0}: reply without a status: {1}", GetType().Name, response.DataAsText));
                }
            }
            catch (JsonException e)
            {
                Debug.LogError(string.Format("{0}: unreadable reply: {1}", GetType().Name, e.Message));
            }
        }
        func_Handle_hx(status, body);
    }

    private static void SetLoading(bool show)
    {
        loadingCount += show ? 1 : -1;
        if (show && loadingCount == 1)
        {
            CommonObjects.Inst.loadingUI.Inst.SetActive(true);
        }
        else if (!show && loadingCount == 0)
        {
            CommonObjects.Inst.loadingUI.Inst.SetActive(false);
        }
    }
}
