using System;
using XLua;

/// <summary>
/// One reward or cost: what (id) and how many (number). The id is a resource name ("copper",
/// "gold", ... as ResourceType), a hero id, a wife id or an item id; type tells which.
/// </summary>
[Hotfix]
[Serializable]
public class ThingGroup
{
    public string id;
    public long number;

    /// <summary>
    /// For reading reward lists from config tables.
    /// </summary>
    public ThingGroup()
    {
    }

    public ThingGroup(string _id, int _number)
    {
        id = _id;
        number = _number;
    }

    public ThingGroup(string _id, long _number)
    {
        id = _id;
        number = _number;
    }

    public ThingGroup(ResourceType _resType, int _number)
    {
        id = _resType.ToString();
        number = _number;
    }

    /// <summary>
    /// Resource when the id names a ResourceType, Hero or Wife when the config knows the id as
    /// one, otherwise Props.
    /// </summary>
    public ThingType type
    {
        get
        {
            if (resourceType != ResourceType.none)
            {
                return ThingType.Resource;
            }
            if (string.IsNullOrEmpty(id) || ConfigManager.Inst.FindItem(id) != null)
            {
                return ThingType.Props;
            }
            if (ConfigManager.Inst.FindHero(id) != null)
            {
                return ThingType.Hero;
            }
            if (ConfigManager.Inst.FindWife(id) != null)
            {
                return ThingType.Wife;
            }
            return ThingType.Props;
        }
    }

    /// <summary>
    /// The resource the id names, or ResourceType.none.
    /// </summary>
    public ResourceType resourceType
    {
        get
        {
            if (!string.IsNullOrEmpty(id) && id != ResourceType.none.ToString() && Array.IndexOf(Enum.GetNames(typeof(ResourceType)), id) >= 0)
            {
                return (ResourceType)Enum.Parse(typeof(ResourceType), id);
            }
            return ResourceType.none;
        }
    }
}
