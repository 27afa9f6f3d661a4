/*
 * Container for an array of nested Entry rows, each pairing an id with up to five hero ids and
 * their start lines. Only Entry carries the Serializable and Hotfix attributes.
 */
using System;
using UnityEngine;

using XLua;
public class Config_TutorEntry
{
    [Serializable]
    [Hotfix]
    public class Entry
    {
        public int id;
        public string heroid;
        public string start_speak;
        public string heroid1;
        public string start_speak1;
        public string heroid2;
        public string start_speak2;
        public string heroid3;
        public string start_speak3;
        public string heroid4;
        public string start_speak4;
    }
    public Entry[] array;
}
