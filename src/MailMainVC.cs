using M4u;
using XLua;

/// <summary>
/// Mailbox panel (prefab Mail).
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class MailMainVC : M4uContextMonoBehaviour
{
}
