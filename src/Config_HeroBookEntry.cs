/*
 * Serializable row for one hero book: id, quality, type and name.
 */
using System;
using UnityEngine;

using XLua;
[Hotfix]
[System.Serializable]
public class Config_HeroBookEntry
{
	public string book_id;
	public int quality;
	public int book_type;
	public string book_name;
}
