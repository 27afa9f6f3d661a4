/*
 * Holds two serializable int fields, level and islock, for one record.
 */
using System;
using XLua;

[Hotfix]
[Serializable]
public class class_Record_WifeSkill_hx
{
    public int level;
    public int islock;
}
