/*
 * Role row whose two sprite properties load the same draw name from different PathDef folders. Its
 * func_Parse replaces a null name with an empty string.
 */
using System;
using UnityEngine;

using XLua;
[Hotfix]
[System.Serializable]
public class Config_RoleEntry
{
	public string role_id;
	public string name;
	public string draw;
    public Sprite drawTexture { get { return ResourceManager.Inst.LoadSprite(PathDef.MakePath( PathDef.figurePath, draw)); } }
	public string title;
	public string introduce;

	public Sprite iconSprite { get { return ResourceManager.Inst.LoadSprite( PathDef.MakePath( PathDef.roleIconPath, draw ) ); } }

	public void func_Parse()
	{
		if (name == null) {
			name = String.Empty;
		}
	}
}
