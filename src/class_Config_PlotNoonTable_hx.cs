using System;
using UnityEngine;
using XLua;

/// <summary>
/// The bosses of the plot (蒙古) waves: name, picture and full hp.
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_PlotNoonTable_hx
{
    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public int wave;
        public string name;
        public string icon;
        public long hp;

        public Sprite iconTexture { get { return ResourceManager.Inst.LoadSprite(String.Format("texture/plot/{0}", icon)); } }
    }

    public class_Entry_hx[] array;

    public class_Entry_hx FindWave(int wave)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].wave == wave)
                return array[i];
        }
        return null;
    }
}
