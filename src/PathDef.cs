using XLua;

/// <summary>
/// Resource folders of the game's art, relative to the resource root. MakePath joins a folder and
/// a file name into the path that ResourceManager loads.
/// </summary>
[Hotfix]
public static class PathDef
{
    public static string heroDrawPath = "texture/hero/draw";
    public static string heroIconPath = "texture/hero/icon";
    public static string playerClothPath = "texture/player/cloth";
    public static string playerHeadPath = "texture/player/head";
    public static string figurePath = "texture/role/figure";
    public static string roleIconPath = "texture/role/icon";
    /// <summary>
    /// Icons of items and of the resources named like ResourceType ("copper", "gold", ...).
    /// </summary>
    public static string itemIconPath = "texture/item";

    public static string MakePath(string dir, string name)
    {
        return string.Format("{0}/{1}", dir, name);
    }
}
