using System;
using UnityEngine;
using XLua;

/// <summary>
/// Feast gifts a guest can bring: paid with an item (cost = item id, costNum of it) or with gold
/// (costNum gold); score = points the gift brings.
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_BanquetList_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public enum CostType
        {
            Item = 1,
            Gold = 2,
        }

        public string id;
        public string name;
        public CostType costType;
        public int costNum;
        public int score;
        public string cost;
        public string icon;

        public Sprite IconTexture { get { return ResourceManager.Inst.LoadSprite(String.Format("texture/party/{0}", icon)); } }
    }

    public class_Entry_hx[] array;
}
