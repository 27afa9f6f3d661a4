/*
 * Posts a numeric id to the login server's "down" endpoint as a UTF-8 JSON body. The reply, read
 * as a single JSON string, goes to an optional callback. A status other than OK, and the offline
 * path, both deliver null, so callers treat null as failure.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using System;
using XLua;

[Hotfix]
public class ClientDownloadHandler : class_HttpRequestHandler_hx {
  public override string subAddress { get { return "down"; } }
  public override ServerType serverType { get { return ServerType.LoginServer; } }

  [Serializable]
  [Hotfix]
  public class PostBody {
    public int id;
  }
  PostBody postBody;

  Action<string> del;

  public ClientDownloadHandler(int id, Action<string> _del = null) {
    postBody = new PostBody();
    postBody.id = id;
    string str = JsonConvert.SerializeObject(postBody);
    request.RawData = System.Text.UTF8Encoding.UTF8.GetBytes(str);

    del = _del;
  }

  [Serializable]
  [Hotfix]
  public class RetBody {

    public void func_Set_hx() {
    }
  }

  public override void func_Handle_hx(int statusCode, string jsonStr) {
    if (statusCode == (int)SERVER_RET.RET_OK) {
      // The whole reply must be a JSON string literal, since a JSON object cannot be deserialized
      // to string.
      string retBody = JsonConvert.DeserializeObject<string>(jsonStr);

      if (del != null)
        del(retBody);
    }
    else {
      if (del != null)
        del(null);
    }
  }

  public override void FakeHandle() {
    if (del != null)
      del(null);
  }
}
