using M4u;
using XLua;

/// <summary>
/// Shop screen (prefab Shop), shown by GSShop.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class ShopVC : M4uContextMonoBehaviour
{
}
