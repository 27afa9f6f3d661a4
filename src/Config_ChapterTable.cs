/*
 * Holds chapter rows and, after func_Parse, the highest chapter number, taken from the last row.
 */
using System;
using UnityEngine;

using XLua;
[Hotfix]
[System.Serializable]
public class Config_ChapterTable {
	public Config_ChapterEntry[] array;
	public int maxChapterId;
    public void func_Parse() {
		foreach (var i in array) {
            i.func_Parse();
		}
		// Reads the last row, so rows must be sorted by chapter and the array must not be empty;
		// chapters 1, 2, 5 give 5.
		maxChapterId = array [array.Length - 1].chapter;
	}
}
