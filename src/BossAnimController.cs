/*
 * Declares a public BattleEnd entry point on the boss object; its body takes no action.
 */
using UnityEngine;
using XLua;

[Hotfix]
public class BossAnimController : MonoBehaviour
{
    public void BattleEnd()
    {
       
    }
}
