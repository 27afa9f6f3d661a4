using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

/// <summary>
/// Prisoners: pictures, name and title, the cost of one punishment (use), hp, and what punishing
/// gives (resource names in resList, item ids in itemList).
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_PrisonerTable_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public string id;
        public string icon;
        public string draw;
        public string name;
        public string des;
        public int use;
        public int hp;
        public List<string> resList = new List<string>();
        public List<string> itemList = new List<string>();

        public Sprite iconSprite { get { return ResourceManager.Inst.LoadSprite(String.Format("texture/jail/icon/{0}", icon)); } }
        public Sprite drawSprite { get { return ResourceManager.Inst.LoadSprite(String.Format("texture/jail/draw/{0}", draw)); } }
    }

    public class_Entry_hx[] array;

    public class_Entry_hx Find(string id)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].id == id)
                return array[i];
        }
        return null;
    }
}
