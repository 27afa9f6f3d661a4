/*
 * Connects the Button on this GameObject, found in Awake, to the building info panel for
 * buildingId; GetComponent<Button> is expected to find a Button on the same object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using XLua;

/// <summary>
/// 金库 ，官位令等建筑按钮
/// </summary>
[Hotfix]
public class BuildingButton : MonoBehaviour 
{
	public string buildingId;
	private Button button;

	private void Awake()
	{
		button = GetComponent<Button>();
		button.onClick.AddListener(OnClick);
	}

	private void OnClick()
	{
		CommonObjects.Inst.visit.Component.ShowBuildingInfo (buildingId);
	}
}
