using UnityEngine;
using XLua;

/// <summary>
/// Alliance build (建设) panel, opened from the alliance main panel.
/// </summary>
[Hotfix]
public class UnionBuildVC : MonoBehaviour
{
}
