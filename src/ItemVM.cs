using M4u;
using UnityEngine;
using XLua;

/// <summary>
/// View model of one thing (item, resource, hero or wife) and an amount of it, bound as
/// "Item.Name", "Item.IconTexture", "Item.Number", ... SetData accepts null and unknown ids (the
/// names and icon are then empty).
/// </summary>
[Hotfix]
public class ItemVM : M4uContext
{
    public string itemId;
    public ItemType TypeEnum;
    public class_Config_ItemEntry_hx itemConfig;

    private M4uProperty<string> name = new M4uProperty<string>();
    private M4uProperty<string> describe = new M4uProperty<string>();
    private M4uProperty<Sprite> iconTexture = new M4uProperty<Sprite>();
    private M4uProperty<long> number = new M4uProperty<long>();
    private M4uProperty<int> inventoryNumber = new M4uProperty<int>();

    public string Name
    {
        get { return name.Value; }
        set { name.Value = value; }
    }

    public string Describe
    {
        get { return describe.Value; }
        set { describe.Value = value; }
    }

    public Sprite IconTexture
    {
        get { return iconTexture.Value; }
        set { iconTexture.Value = value; }
    }

    /// <summary>
    /// The amount this view model stands for (a reward's or a cost's count).
    /// </summary>
    public long Number
    {
        get { return number.Value; }
        set { number.Value = value; }
    }

    /// <summary>
    /// How many of the item the player has, read from the record on every access (so holders that
    /// set their item once see the current count); the bound value follows.
    /// </summary>
    public int InventoryNumber
    {
        get
        {
            RefreshInventoryNumber();
            return inventoryNumber.Value;
        }
    }

    private void RefreshInventoryNumber()
    {
        inventoryNumber.Value = RecordManager.Inst.func_GetPropsNumber_hx(itemId);
    }

    public void SetData(string _itemId)
    {
        SetData(new ThingGroup(_itemId, 0));
    }

    public void SetData(ThingGroup _thing)
    {
        itemId = _thing.id;
        Number = _thing.number;
        itemConfig = null;
        TypeEnum = default(ItemType);
        Name = string.Empty;
        Describe = string.Empty;
        IconTexture = null;
        switch (_thing.type)
        {
            case ThingType.Resource:
                Name = CommonFunctions.GetResName(_thing.resourceType);
                IconTexture = CommonFunctions.GetItemIcon(itemId);
                break;
            case ThingType.Hero:
                Config_HeroEntry hero = ConfigManager.Inst.FindHero(itemId);
                Name = hero.member_name;
                Describe = hero.introduce;
                IconTexture = hero.iconTexture;
                break;
            case ThingType.Wife:
                class_Config_WifeTable_hx.class_Entry_hx wife = ConfigManager.Inst.FindWife(itemId);
                Name = wife.name;
                Describe = wife.introduce;
                IconTexture = wife.iconTexture;
                break;
            default:
                itemConfig = string.IsNullOrEmpty(itemId) ? null : ConfigManager.Inst.FindItem(itemId);
                if (itemConfig != null)
                {
                    TypeEnum = itemConfig.itemType;
                    Name = itemConfig.name;
                    Describe = itemConfig.describe;
                    IconTexture = itemConfig.iconTexture;
                }
                break;
        }
        RefreshInventoryNumber();
    }
}
