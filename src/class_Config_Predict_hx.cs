using System;
using UnityEngine;
using XLua;

/// <summary>
/// Prediction cards (预言): type "1" reach level, "2" have a child, "3" a grown child, "4" 15
/// heroes, "5" a prisoner.
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_Predict_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public int id;
        public string name;
        public string description;
        public string condition;
        public string icon;
        public string type;
        public int level;

        public Sprite iconSprite { get { return ResourceManager.Inst.LoadSprite(String.Format("texture/predict/{0}", icon)); } }
    }

    public class_Entry_hx[] array;
}
