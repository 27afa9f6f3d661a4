/*
 * Edits a target value from 0 to 90 and two on/off flags. It loads them from LocalSaveManager each
 * time the component is enabled and writes them back when it is disabled. The buttons step the
 * value by VALUE_STEP, the slider sets it directly, and the toggles set the flags. Changes made
 * while the panel is open are stored only on disable.
 */
using UnityEngine;
using UnityEngine.UI;
using M4u;
using XLua;

[Hotfix]
public class AutoRelieveVC : M4uContextMonoBehaviour
{
	public Slider slider;
	public Toggle copperToggle;
	public Toggle foodToggle;

	private M4uProperty<bool> foodRelieve = new M4uProperty<bool>();
	public bool FoodRelieve
	{
		set { foodRelieve.Value = value; }
		get { return foodRelieve.Value; }
	}

	private M4uProperty<bool> copperRelieve = new M4uProperty<bool>();
	public bool CopperRelieve
	{
		set { copperRelieve.Value = value; }
		get { return copperRelieve.Value; }
	}

	private M4uProperty<int> targetValue = new M4uProperty<int>();
	public int TargetValue
	{
		set { targetValue.Value = value; }
		get { return targetValue.Value; }
	}

	private M4uProperty<int> maxValue = new M4uProperty<int>();
	public int MaxValue
	{
		set { maxValue.Value = value; }
		get { return maxValue.Value; }
	}

	/// <summary>
	/// Step for the add and subtract buttons; the result is clamped to 0..MaxValue, so 89 + 2
	/// becomes 90.
	/// </summary>
	private readonly int VALUE_STEP = 2;

	private void OnEnable()
	{
		Refresh();
	}

	private void OnDisable()
	{
		Save();
	}

	private void Refresh()
	{
		// MaxValue is set before TargetValue so the clamp in OnClick_Add sees 90; the stored
		// default for the target is also 90.
		MaxValue = 90;
		TargetValue = LocalSaveManager.Inst.GetInt(LocalSaveManager.AUTO_RELIEVE_VALUE, 90);
		CopperRelieve = LocalSaveManager.Inst.GetBool(LocalSaveManager.AUTO_RELIEVE_COPPER, false);
		FoodRelieve = LocalSaveManager.Inst.GetBool(LocalSaveManager.AUTO_RELIEVE_FOOD, false);
	}

	public void OnClick_Add()
	{
		if(TargetValue < MaxValue)
		{
			TargetValue = Mathf.Min(TargetValue + VALUE_STEP, MaxValue);
		}
	}

	public void OnClick_Sub()
	{
		// Clamped at zero, so 1 - 2 gives 0 rather than -1.
		if(TargetValue > 0)
		{
			TargetValue = Mathf.Max(TargetValue - VALUE_STEP, 0);
		}
	}

	public void OnSliderChanged()
	{
		// Truncates the slider's float and applies no clamp here, so the range depends on the
		// slider's own limits.
		TargetValue = (int)slider.value;
	}

	public void OnToggleChanged_Copper(bool isOn)
	{
		CopperRelieve = isOn;
	}

	public void OnToggleChanged_Food(bool isOn)
	{
		FoodRelieve = isOn;
	}

	private void Save()
	{
		LocalSaveManager.Inst.SetInt(LocalSaveManager.AUTO_RELIEVE_VALUE, TargetValue);
		LocalSaveManager.Inst.SetBool(LocalSaveManager.AUTO_RELIEVE_COPPER, CopperRelieve);
		LocalSaveManager.Inst.SetBool(LocalSaveManager.AUTO_RELIEVE_FOOD, FoodRelieve);
	}
}
