using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

/// <summary>
/// The wives: texts, pictures, voice, skills, the related hero and how each one is unlocked
/// (luck_tp, with its value in unlockArray[0]).
/// </summary>
[Hotfix]
[Serializable]
public class class_Config_WifeTable_hx
{
    public enum UnlockMethod
    {
        GuanzhiLevel = 1,
        Travel = 2,
        Power = 3,
        Vip = 4,
    }

    [Serializable]
    [Hotfix]
    public class class_Entry_hx
    {
        public string id;
        public string name;
        public string title;
        public string introduce;
        public string icon;
        public string draw;
        public string sound;
        public string[] wifeSpeakArray;
        public string[] skillArray;
        public int charm;
        /// <summary>
        /// Hero id of the related hero.
        /// </summary>
        public string related_hero;
        public UnlockMethod luck_tp;
        public string[] unlockArray;
        /// <summary>
        /// Building id where she can be met on a visit.
        /// </summary>
        public string build;

        public Sprite iconTexture { get { return ResourceManager.Inst.LoadSprite(String.Format("texture/wife/icon/{0}", icon)); } }
        public Sprite sexDrawTexture { get { return ResourceManager.Inst.LoadSprite(String.Format("texture/wife/draw/{0}", draw)); } }
        public AudioClip soundAC { get { return ResourceManager.Inst.Load<AudioClip>(String.Format("sound/wife/{0}", sound)); } }

        /// <summary>
        /// Name of the related hero, or an empty string when the hero is not in config.
        /// </summary>
        public string relatedHeroName
        {
            get
            {
                Config_HeroEntry hero = ConfigManager.Inst.FindHero(related_hero);
                return hero != null ? hero.member_name : string.Empty;
            }
        }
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

    /// <summary>
    /// Ids of the wives met in that building, in table order.
    /// </summary>
    public List<string> FindWivesByBuilding(string buildingId)
    {
        List<string> wives = new List<string>();
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].build == buildingId)
                wives.Add(array[i].id);
        }
        return wives;
    }
}
