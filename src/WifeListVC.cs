/*
 * Runs the companion list screen. Cards go to two alloters by each record's lock flag, sorted by
 * config id. Energy, its limit and the refill start are copied from the player record on enable
 * and on each record change; Update adds refills locally and shows a countdown while energy is
 * empty. The visit and restore buttons send requests, and a random visit scrolls to the chosen
 * card, plays the flip and opens the visit popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using M4u;
using XLua;
using DG.Tweening;

[Hotfix(HotfixFlag.Stateless)]
public class WifeListVC : M4uContextMonoBehaviour {
    public UIItemAlloter availableAlloter;
	public UIItemAlloter unusableAlloter;
	public ScrollRect availableScroll;
	public GameObject fanpaiziMask;

	public int refreshDuration;
	public Toggle onekeyToggle;

    private bool inited = false;
	string energyItemId = string.Empty;

	long startRecoverTime;//开始恢复的时间戳
	long lastUpdateTime;//上次更新的时间戳

#region M4uProperty
// M4uProperty Setter & Getter 
public PlayerVM Player
{
    get;
    set;
}
public M4uProperty<string> countDown = new M4uProperty<string>();
public string CountDown
{
    get
    {
        return countDown.Value;
    }
    set
    {
        countDown.Value = value;
    }
}
public M4uProperty<int> maxEnergy = new M4uProperty<int>();
public int MaxEnergy
{
    get
    {
        return maxEnergy.Value;
    }
    set
    {
        maxEnergy.Value = value;
    }
}
public M4uProperty<int> energy = new M4uProperty<int>();
public int Energy
{
    get
    {
        return energy.Value;
    }
    set
    {
        energy.Value = value;
    }
}
private M4uProperty<bool> showOneKey = new M4uProperty<bool>();
public bool ShowOneKey
{
    get
    {
        return showOneKey.Value;
    }
    set
    {
        showOneKey.Value = value;
    }
}
private M4uProperty<bool> oneKeySwitch = new M4uProperty<bool>();
public bool OneKeySwitch
{
    get
    {
        return oneKeySwitch.Value;
    }
    set
    {
        oneKeySwitch.Value = value;
    }
}
#endregion
#region M4uCommand
	private void TryInit()
	{
if (!inited) 
{
	inited = true;
			RecordManager.Inst.onRecordChange += this.OnChange;
// Replaces the inspector value with the configured refill period; Update treats it as seconds, as
// its hour and minute split shows.
refreshDuration = ConstantConfigManager.Inst.GetValue<int> ("DF_WIFE_REFRENSH");
			energyItemId = ConstantConfigManager.Inst.GetValue<string>("DF_WIFE_RESET_PROPS");
}
	}
	private void OnDestroy()
	{
		RecordManager.Inst.onRecordChange -= this.OnChange;
	}
	private void Awake()
	{
		TryInit ();
	}
	/// <summary>
	/// Nothing is refreshed until the player record exists. Otherwise the list, energy and controls
	/// reset each time the screen opens, and the one-key option shows only from VIP level 3, with
	/// its toggle off.
	/// </summary>
	private void OnEnable()
	{
		if (RecordManager.rec == null) {
			return;		
		}
		RefreshWifelist ();
		OnChange ();
		fanpaiziMask.SetActive (false);
		availableScroll.movementType = ScrollRect.MovementType.Elastic;
		ShowOneKey = RecordManager.rec.vipLevel >= 3;
		onekeyToggle.isOn = false;
		OneKeySwitch = false;
	}

	public void OnOneKeyToggleChanged(bool isOn)
	{
		OneKeySwitch = isOn;
	}

	/// <summary>
	/// Takes a fresh snapshot from the record and stamps lastUpdateTime now, so Update counts
	/// refills only from this moment on.
	/// </summary>
	private void OnChange()
	{
		if (RecordManager.Inst.playerRecord == null) {
			return;
		}
		class_Record_WifePaternityMap_hx paternity = RecordManager.Inst.playerRecord.wifePaternityMap;
		Energy = paternity.times;
		MaxEnergy = paternity.limit;
		startRecoverTime = paternity.time;
		lastUpdateTime = CommonFunctions.GetTimeStamp(true);
	}
	public void Update()
	{
		TryInit ();
		long curTime = NetConfigManager.Inst.SimServerTime;
		long recoverTime = startRecoverTime;//客服端的恢复  
		// Time left in the current refill step counted from the start. It is only shown while
		// energy is zero.
		long leftTime = refreshDuration - (curTime - recoverTime) % refreshDuration;

		// Counts whole refill periods since the refill start at the last and current frame, and
		// each period crossed adds one energy up to the limit. With a period of 600, a start of
		// 1000, a last update of 1590 and now 1610, the counts are 0 and 1, so energy rises by
		// one.
		int lastCount = (int)((lastUpdateTime-startRecoverTime)/refreshDuration);
		int curcount = (int)((curTime-startRecoverTime)/refreshDuration);
		if(curcount>lastCount && Energy<MaxEnergy)
		{
			Energy += (curcount-lastCount);
			Energy = Mathf.Min(Energy, MaxEnergy);
		}
		lastUpdateTime = curTime;
		if(Energy<=0)
		{
			// Splits the remaining seconds for display: 3725 seconds gives 01:02:05.
			int hour = (int)leftTime / 3600;
			int min = (int)(leftTime % 3600) / 60;
			int second = (int)leftTime % 60;
			CountDown = string.Format ("{0:00}:{1:00}:{2:00}", hour, min, second);
		}
	}
	/// <summary>
	/// Orders companion ids by their config ids; if either has no config entry, the pair counts as
	/// equal.
	/// </summary>
	int SortWife(string a, string b)
	{
		class_Config_WifeTable_hx.class_Entry_hx wifeA = ConfigManager.Inst.FindWife (a);
		class_Config_WifeTable_hx.class_Entry_hx wifeB = ConfigManager.Inst.FindWife (b);
		if (wifeA == null || wifeB == null) {
			return 0;		
		}
		int retValue = string.Compare (wifeA.id, wifeB.id);

		if (retValue < 0) {
			return -1;
		} else if (retValue > 0) {
			return 1;
		} else {
			return 0;
		}
	}
	public void RefreshWifelist()
	{
		if (RecordManager.Inst.playerRecord == null) {
			return;		
		}
		// Both alloters are reset first so each call rebuilds the two lists from the current
		// record.
		availableAlloter.ResetAllItems ();
		unusableAlloter.ResetAllItems ();

		Dictionary<string, class_Record_Wife_hx> wifedatas = RecordManager.Inst.playerRecord.wifeMap;

		List<string> sortedKeys = new List<string>(wifedatas.Keys);
		sortedKeys.Sort (SortWife);

		for(int i=0; i<sortedKeys.Count; i++)
		{
			class_Record_Wife_hx record = wifedatas[sortedKeys[i]];
			// An islock value of 1 puts the card in the available list; any other value puts it in
			// the unusable one.
			AddWifeCard(sortedKeys[i], record.islock==1); 
		}
	}
	void AddWifeCard(string _wifeId, bool available)
	{
		GameObject item = null;
		if (available) {
			item	= availableAlloter.FindAvailableItem ();
		} else {
			item = unusableAlloter.FindAvailableItem ();
		}
		
		if (item != null) {
			item.SetActive (true);
			M4uContextRoot mcr = item.GetComponent<M4uContextRoot> ();
			if (mcr != null) {
				// A reused card keeps its view model, and a new card gets one before binding, so
				// the cast below holds.
				if (mcr.Context == null) {
					mcr.Context = new WifeVM ();
				}
				WifeVM wifeVM = (WifeVM)mcr.Context;
				wifeVM.SetData (_wifeId);
			}
		}
	}
	public void OnClick_RestoreEnergy()
	{
		if(RecordManager.Inst.func_GetPropsNumber_hx(energyItemId) > 0)
		{
			UseItemSingleVC.Show(energyItemId, 
								  "恢复精力", 
								  delegate (bool yes, int useNumber)
								  {
								if (yes && useNumber > 0) {
										TryUseEnergyItem (useNumber);
								}
							  }
			);
		}
		else
		{
			MessageVC.Show("道具不足");
		}
	}
	public void TryUseEnergyItem(int number)
	{
		class_WifeHandler_hx handler = new class_WifeHandler_hx (class_WifeHandler_hx.Module.restore, delegate (bool success, object retBody) {
			}, string.Empty, string.Empty, string.Empty);
		handler.func_Send_hx ();
	}
	public void OnClick_OneKey()
	{
		// With no energy the one-key button does nothing, unlike the random visit, which shows a
		// message.
		if (Energy > 0) {
			class_WifeHandler_hx handler = new class_WifeHandler_hx (class_WifeHandler_hx.Module.onekey, delegate (bool success, object retBody) {
			if(success)
			{
				class_WifeHandler_hx.class_RetBody_random_hx body = (class_WifeHandler_hx.class_RetBody_random_hx)retBody;

				CommonObjects.Inst.wives.Component.onekeyReport.SetData(body);
				CommonObjects.Inst.wives.Component.onekeyReport.gameObject.SetActive(true);
				// The miracle notice shows at most once, for the first entry with a luck reward
				// above 1.
				foreach(var pair in body.add)
				{
					if(pair.Value.LuckReward > 1)
					{
						CommonObjects.Inst.miracleNotice.Component.Show(class_Config_GodSign_hx.GodSignType.Wife);
						break;
					}
				}
			}
			}, string.Empty, string.Empty, string.Empty);
			handler.func_Send_hx ();
		}
	}

	public void OnClick_RandomCall()
	{
		if (Energy > 0) {
			class_WifeHandler_hx handler = new class_WifeHandler_hx (class_WifeHandler_hx.Module.random, delegate (bool success, object retobj) {
			if(success)
			{
				class_WifeHandler_hx.class_RetBody_random_hx body = (class_WifeHandler_hx.class_RetBody_random_hx)retobj;
				string babyIdc = string.Empty;
				// If several children come back, the last one iterated is passed on; an empty id
				// means no baby.
				if(body.get_child!=null && body.get_child.Count>0)
				{
					foreach(var child in body.get_child)
					{
						babyIdc = child.Value;
					}
				}
				// Only the first added entry is used: it may trigger the miracle notice, then
				// starts the flip with zero intimacy and its experience gain.
				foreach(var pair in body.add)
				{
					if(pair.Value.LuckReward > 1)
					{
						CommonObjects.Inst.miracleNotice.Component.Show(class_Config_GodSign_hx.GodSignType.Wife);
					}
					StartCoroutine(FanPaiZi(pair.Key, 0, pair.Value.exp, babyIdc));
					break;
				}
			}
			}, string.Empty, string.Empty, string.Empty);
			handler.func_Send_hx ();
		} else {
			MessageVC.Show("精力不足");
		}
	}

	/// <summary>
	/// Searches only the available list by the bound view model's wifeId; null when no such card is
	/// there, which FanPaiZi handles.
	/// </summary>
	GameObject FindWifeCard(string wifeId)
	{
		List<GameObject> cards = availableAlloter.GetAvailableItems ();
		for(int i=0; i<cards.Count; i++)
		{
			M4uContextRoot mcr = cards[i].GetComponent<M4uContextRoot>();
			WifeVM wifeVM = (WifeVM)mcr.Context;
			if(wifeVM.wifeId == wifeId)
			{
				return cards[i];
			}
			
		}
		return null;
	}
	/// <summary>
	/// Editor context-menu helper that logs the prefab's and each active card's local and anchored
	/// positions.
	/// </summary>
	[ContextMenu("Test")]
	public void Test()
	{
		GameObject prefab = availableAlloter.itemPrefab;
		Debug.Log (prefab.transform.localPosition.ToString ());
		RectTransform rt = prefab.GetComponent<RectTransform> ();
		Debug.Log (rt.anchoredPosition3D.ToString ());

		List<GameObject> cards = availableAlloter.GetAvailableItems ();
		for(int i=0; i<cards.Count; i++)
		{
			Debug.Log(cards[i].transform.localPosition.ToString());
			rt = cards[i].GetComponent<RectTransform>();
			Debug.Log(rt.anchoredPosition3D.ToString());
		}
	}
	IEnumerator FanPaiZi(string wifeId, int _intymacy, int _exp, string _babyIdc)
	{
			Debug.LogFormat ("FanPaiZi: {0}", wifeId);
			// The mask stays on for the whole sequence and blocks input until the popup opens.
			fanpaiziMask.SetActive (true);
			GameObject card = FindWifeCard (wifeId);
			ScrollRect scroll = availableScroll;
		
			// A companion without a usable card gets no scroll or flip, only the popup.
			if (card == null) {
				CommonObjects.Inst.wives.Component.ShowDoLove (wifeId, _intymacy, _exp, _babyIdc);
				fanpaiziMask.SetActive (false);
				yield break;		
			}
		
		
			// Unrestricted so elastic scrolling doesn't pull the content back while it is moved by
			// code; set back to Elastic at the end.
			scroll.movementType = ScrollRect.MovementType.Unrestricted;
	
			float duration = 0.5f;
			float t = 0;
			float startX = scroll.content.localPosition.x;
			RectTransform cardRT = card.GetComponent<RectTransform> ();
			
			// Moves the content so the card's local x lands at half the scroll view's width: a
			// card at x 900 in a 600-wide view gives a target of -600.
			float targetX = -(card.transform.localPosition.x - scroll.GetComponent<RectTransform> ().rect.width / 2);
			float x = startX;
			// Lerps over 0.5 seconds, clamping the fraction at 1 so the last frame lands exactly
			// on the target.
			while (t <= duration) {
				t += Time.deltaTime;
				x = Mathf.Lerp (startX, targetX, Mathf.Min (1, t / duration));
				Vector3 pos = scroll.content.localPosition;
				pos.x = x;
				scroll.content.localPosition = pos;
				yield return new WaitForEndOfFrame ();
			}

			CommonObjects.Inst.wives.Component.ShowFanpaizi (card);

			yield return new WaitForSeconds (1.3f);
		CommonObjects.Inst.wives.Component.ShowDoLove (wifeId, _intymacy, _exp, _babyIdc);
			scroll.movementType = ScrollRect.MovementType.Elastic;
			fanpaiziMask.SetActive (false);
	}

	public void OnClick_Wife(M4uContextRoot cr)
	{
		WifeVM wvm = (WifeVM)cr.Context;
		CommonObjects.Inst.wives.Component.ToWifeDetail (wvm.wifeId);
	}
#endregion
}
