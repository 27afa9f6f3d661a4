using UnityEngine;
using M4u;
using XLua;

/// <summary>
/// A player's bust: head icon over the clothes. Without clothes of their own (kingIdc / Clothes) the
/// player wears the clothes of their guanzhi level.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class BustVC : M4uContextMonoBehaviour
{
	M4uProperty<Sprite> headTexture = new M4uProperty<Sprite>();
	public Sprite HeadTexture { get { return headTexture.Value; } set { headTexture.Value = value; } }

	M4uProperty<Sprite> clothTexture = new M4uProperty<Sprite>();
	public Sprite ClothTexture { get { return clothTexture.Value; } set { clothTexture.Value = value; } }

	public void SetData(string _iconId, int _guanzhiLevel, string _clothes)
	{
		HeadTexture = ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.playerHeadPath, _iconId));
		if (string.IsNullOrEmpty(_clothes))
		{
			Config_PlayerLevelEntry cfg = ConfigManager.Inst.FindPlayerLevel(_guanzhiLevel);
			if (cfg != null)
			{
				ClothTexture = cfg.clothTexture;
			}
		}
		else
		{
			ClothTexture = ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.playerClothPath, _clothes));
		}
	}
}
