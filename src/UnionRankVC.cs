/*
 * Component with no members of its own, whose GameObject UnionRootVC toggles as the rank panel.
 */
using UnityEngine;
using XLua;

[Hotfix]
public class UnionRankVC : MonoBehaviour
{
}
