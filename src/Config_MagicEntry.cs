/*
 * Serializable row for one magic entry: id, point value, effect, voice and sound names, bark text
 * and combo count.
 */
using System;
using UnityEngine;

using XLua;
[Hotfix]
[System.Serializable]
public class Config_MagicEntry
{
	public string id;
	public int point;
	public string vfx_name;
	public int vfx_number;
	public int hue;
	public string voice_name;
	public string bark_text;
	public int combo;
	public string sfx_name;
}
