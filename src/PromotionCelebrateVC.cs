/*
 * An empty MonoBehaviour marked for XLua stateless hotfix, with no behaviour of its own.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class PromotionCelebrateVC : MonoBehaviour
{

}
