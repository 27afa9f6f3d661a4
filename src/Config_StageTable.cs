/*
 * Holds all stage rows and parses each one in place.
 */
using System;
using UnityEngine;

using XLua;
[Hotfix]
[System.Serializable]
public class Config_StageTable  {
	public Config_StageEntry[] array;
	public void func_Parse(){
        foreach (var i in array){
            i.func_Parse();
        }
	}
}
