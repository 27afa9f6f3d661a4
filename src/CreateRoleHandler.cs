/*
 * Sends the chosen name, sex and icon to "creat_role" as a UTF-8 JSON body. The reply body is
 * ignored: the callback learns only whether the status was RET_OK. The offline path reports
 * success.
 */
using UnityEngine;
using Newtonsoft.Json;
using XLua;

[Hotfix]
public class CreateRoleHandler : class_HttpRequestHandler_hx {
  public override string subAddress { get { return "creat_role"; } }

  public delegate void HandlerDelegate(bool success);
  HandlerDelegate del;
  [System.Serializable]
  class PostBody {
    public string name;
    public int sex;
    public string icon;
  }

  public CreateRoleHandler(string name, int sex, string icon, HandlerDelegate _del = null) {
    PostBody postBody = new PostBody() {
      name = name,
      sex = sex,
      icon = icon
    };

    // The fields are serialized in declaration order: name, sex, icon.
    string postStr = JsonConvert.SerializeObject(postBody);
    request.RawData = System.Text.Encoding.UTF8.GetBytes(postStr);

    del = _del;
  }
  public override void func_Handle_hx(int statusCode, string jsonStr) {
    if (del != null)
      del(statusCode == (int)SERVER_RET.RET_OK);
  }
  public override void FakeHandle() {
    if (del != null)
      del(true);
  }

}
