/*
 * Hides the jail screen's hit tip while this object is active and shows it again when it is
 * disabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

[XLua.Hotfix]
public class JailEnemyBark : MonoBehaviour
{
	void OnEnable()
	{
		CommonObjects.Inst.jail.Component.hitTip.gameObject.SetActive(false);
	}

	private void OnDisable()
	{
		CommonObjects.Inst.jail.Component.hitTip.gameObject.SetActive(true);
	}
}
