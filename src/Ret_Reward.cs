using System;
using XLua;

/// <summary>
/// The reward part of a reply (jail refresh, mail, the gourdin rank report); the code passes it
/// on and reads none of its fields.
/// </summary>
[Hotfix]
[Serializable]
public class Ret_Reward
{
}
