/*
 * Runs the tutorial as a cursor over the step list from TutorialDesign. InitTutorial loads the
 * list, resets the cursor and hides every overlay child, and DuanTi jumps to a step by id.
 * TryRunCurrentItem runs the current step only when the game is in that step's state. GoToNextStep
 * reports completion, advances and tries again, so consecutive steps in one state chain together.
 * A step for another state waits for a later outside call. Actions advance at once, advance after
 * a coroutine delay, or wait for GoToNextStep from elsewhere (ShowObject, FocusOnButton).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XLua;
using DG.Tweening;
using UnityEngine.UI;
using System;

[Hotfix]
public class TutorialMgr : MonoSingleton<TutorialMgr>
{
    /// <summary>
    /// Null until InitTutorial runs; while null, currentItem is null and every run does nothing.
    /// </summary>
    List<TutorialItem> tutoriallist;

    /// <summary>
    /// Index into tutoriallist; moving past the end makes currentItem null, which ends the
    /// tutorial.
    /// </summary>
    int currentId;

    /// <summary>
    /// 当前遮罩放在的位置 ，TryRunCurrentItem负责赋值，当focus时，遮罩要放在主面板上，不是屏蔽按键用
    /// HideCurrentMaskObject负责隐藏遮罩
    /// </summary>
    public string currentMaskObject = string.Empty;

    public bool doTutorial = false;
    /// <summary>
    /// A button disabled during the mission close-button focus step; CloseMask re-enables it.
    /// </summary>
    private Transform buttonObj;

    TutorialItem currentItem
    {
        get
        {
            if (tutoriallist != null && currentId < tutoriallist.Count)
            {
                return tutoriallist[currentId];
            }

            return null;
        }
    }

    public void TryRunCurrentItem()
    {
        if (currentItem == null)
        {
            return;
        }

        //当前步骤需要的游戏状态会在一些操作后 自动改变
        if (currentItem.gs == GameStateManager.Inst.curGameStateType)
        {
            RunItem(currentItem);
        }
    }

    public void GoToNextStep()
    {
        if (currentItem != null)
        {
            // Completion is reported for the step being left, before the index moves; RunItem
            // reports the matching begin.
            DataStatistics.instance.OnLevelComplete(currentItem.id);
        }
        currentId++;

        // With 38 steps, leaving index 37 makes currentId 38, so currentItem is null and
        // doTutorial turns off; the following TryRunCurrentItem then returns at once.
        if (currentItem == null)
        {
            doTutorial = false;
        }
        TryRunCurrentItem();//按新的id 再跑行为，如果是相同游戏类型的会连续
    }

    public void InitTutorial()
    {
        InitTutorialConfig();
        currentId = 0;
        // Every child of the tutorial root is hidden so that no overlay from an earlier run stays
        // visible; the root itself is then shown.
        GameObject tutorialRoot = CommonObjects.Inst.tutorial.Inst;   
        int n = tutorialRoot.transform.childCount;

        for (int i = 0; i < n; i++)
        {
            Transform child = tutorialRoot.transform.GetChild(i);
            if (child != null)
            {
                child.gameObject.SetActive(false);
            }
            
        }
        tutorialRoot.SetActive(true);

        //各种复原
        CommonObjects.Inst.cityVC.Component.scroll.content.transform.localPosition =Vector3.zero;

    }

    /// <summary>
    /// Restarts from scratch, then runs the step with the matching id directly, skipping the
    /// game-state check. An id that is not in the list leaves the cursor at 0 with nothing run.
    /// </summary>
    public void DuanTi(string id)
    {
        InitTutorial();
        doTutorial = true;
        foreach (TutorialItem item in tutoriallist)
        {
            if (id == item.id)
            {
                currentId = tutoriallist.IndexOf(item);
                RunItem(currentItem);
            }
        }
    }

    void InitTutorialConfig()
    {
        tutoriallist=TutorialDesign.GetTutorialList();
        
    }

    /// <summary>
    /// Hides only the overlay recorded by the latest FocusOnButton; an empty value means that step
    /// showed none.
    /// </summary>
    public void HideCurrentMaskObject()
    {
        if (!string.IsNullOrEmpty(currentMaskObject))
        {
            SetObjActive(currentMaskObject, false);
        }
    }

    //总体思路是 拆分为大约10种步骤 
    //对蒙版的操作 有  打开蒙版（空对象时） 关闭所有能关闭的蒙版（null 或者对象时） 对白框的两种操作，显示，强制跳转。
    //为了降低复杂度 没有考虑 自定义蒙版对象 ，强制的步骤主要分2类，1是打开某个白光框，2是等待能看到预期的结果，current 需要为空
    //对象等没弄个优先级机制，目前一个对象一次出现1个，且不会消失无需处理。

    void RunItem(TutorialItem _item)
    {
        // Every step reports its begin, including those that advance at once.
        DataStatistics.instance.OnLevelBegin(_item.id);

        if (_item.action == TutorialActionType.ShowObject)
        {
            GameObject go = FindObject(_item.targetObject1);
            // A plain ShowObject needs an empty targetObject2. The CampaignUI variant shows the
            // object only when the campaign view's chapter title equals one fixed name, and first
            // hides that view's second child.
            if (go!=null && _item.targetObject2.Equals(string.Empty))
            {
                go.SetActive(true);
            }
            else if (_item.targetObject2.Equals("CampaignUI"))
            {
                GameObject f = FindObject(_item.targetObject2);
                Text t = f.GetComponent<CampaignVC>().chapterName;
                if (t.text.Equals("筑基之道"))
                {
                    f.transform.GetChild(1).gameObject.SetActive(false);
                    go.SetActive(true);
                }
            }
        }
        else if (_item.action == TutorialActionType.ShowObjectAndMoveOn)
        {
            SetObjActive(_item.targetObject1, true);
            GoToNextStep();
        }
        else if (_item.action == TutorialActionType.HideObjectAndMoveOn)
        {
            SetObjActive(_item.targetObject1, false);
            GoToNextStep();
        }
        else if (_item.action == TutorialActionType.FocusOnButton)
        {
            GameObject go = FindObject(_item.targetObject1);//这个是黑边的
            // An overlay path, when given, is shown and remembered so HideCurrentMaskObject can
            // hide it later; otherwise the remembered value is cleared.
            if (!string.IsNullOrEmpty(_item.targetObject2))
            {
                SetObjActive(_item.targetObject2, true);//这个是为了防止按钮被黑色区域挡住的
                currentMaskObject = _item.targetObject2;
            }
            else
            {
                currentMaskObject = string.Empty;
            }

            if (go != null)
            {
                // Each adjustment below applies only when targetObject1 contains the given path
                // fragment.
                if(_item.targetObject1.Contains("RewardButton/GameObject/YesButton"))
                {
                    var closeButton = FindObject("HomeUI/MainMission/PanelRoot_MainMission/CloseButton");
                    closeButton.GetComponent<UnityEngine.UI.Button>().enabled=false;
                }

                //委托里的合成，保证这个按钮出现在黑边框中
                if (_item.targetObject1.Contains("/Entrances/Home"))
                {
                    go.transform.parent.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(80,0);
                }
                //职业委托 强制聚焦按钮，需要关闭关闭按钮
                if (_item.targetObject1.Contains("PanelRoot_MainMission/CloseButton"))
                {
                    go.GetComponent<UnityEngine.UI.Button>().enabled=true;
                    // The button reached by these fixed child indexes is kept in buttonObj so that
                    // CloseMask can re-enable it.
                    buttonObj = go.transform.parent.GetChild(15).GetChild(1).GetChild(0);
                    buttonObj.GetComponent<UnityEngine.UI.Button>().enabled=false;       
                }

                // The step does not advance here; it stays current until GoToNextStep is called
                // from elsewhere.
                go.AddComponent<FocusTutorialButton>();
                CommonObjects.Inst.tutorialFocus.Inst.SetActive(true);
                SetArrawPosition(go);
            }  
        }
        else if (_item.action == TutorialActionType.OpenMask)
        {
            Debug.Log("_item.targetObject1");
            // Both branches turn the mask on and advance, so targetObject1 has no effect for
            // OpenMask.
            if (_item.targetObject1.Equals(string.Empty))
            {
                SetUIRootRaycasterMask(true);//这个是为了阻止鼠标点击穿透，自动下一步
                GoToNextStep();//OpenMask不需要等待玩家操作了
            }
            else
            {
                SetUIRootRaycasterMask(true);//这个是为了阻止鼠标点击穿透，自动下一步
                GoToNextStep();//OpenMask不需要等待玩家操作了
            }         
        }
        else if (_item.action == TutorialActionType.CloseMask)
        {
            // Both branches re-enable buttonObj if it is set, turn the mask off and advance.
            if (_item.targetObject1.Equals(string.Empty))
            {
                if (buttonObj != null)
                {
                    buttonObj.GetComponent<UnityEngine.UI.Button>().enabled = true;
                }
                SetUIRootRaycasterMask(false);//这个是为了阻止鼠标点击穿透，自动下一步
                GoToNextStep();
            }
            else
            {
                if (buttonObj != null)
                {
                    buttonObj.GetComponent<UnityEngine.UI.Button>().enabled = true;
                }
                SetUIRootRaycasterMask(false);//这个是为了阻止鼠标点击穿透，自动下一步
                GoToNextStep();
            }
        }
        else if (_item.action == TutorialActionType.WaitSeconds)
        {
            // The delay runs as a coroutine on this singleton, and GoToNextStep follows it; even
            // 0.01 s advances on a later frame, not at once.
            StartCoroutine(WaitSeconds(_item.targetNumber));
        }
        else if (_item.action == TutorialActionType.DisableComponent)
        {
            //   Scroll View 禁用Scrollrect 组件
            SetComponentEnable(_item.targetObject1, _item.targetObject2, false);
            GoToNextStep();
        }
        else if (_item.action == TutorialActionType.EnableComponent)
        {
            SetComponentEnable(_item.targetObject1, _item.targetObject2, true);
            GoToNextStep();
        }
    }

    void SetObjActive(string _path, bool _active)
    {
        // A missing path is logged by FindObject and otherwise ignored.
        GameObject go = FindObject(_path);
        if (go != null)
        {
            go.SetActive(_active);
        }
    }

    //启用or禁用 路径对象组件
    void SetComponentEnable(string _path, string _componentName, bool _enable)
    {
        GameObject go = FindObject(_path);

        if (go != null)
        {
            // The component is looked up by its type name, such as "ScrollRect", and cast to
            // MonoBehaviour to reach enabled.
            MonoBehaviour mb = go.GetComponent(_componentName) as MonoBehaviour;
            mb.enabled = _enable;
        }
    }

    /// <summary>
    /// GetWorldCorners fills bottom-left, top-left, top-right and bottom-right. If the target's
    /// bottom edge sits above 75% of the main camera's viewport height, the arrow goes to the
    /// middle of that bottom edge, flipped vertically. Otherwise it sits upright at the middle of
    /// the top edge. For example, a bottom edge at viewport y 0.8 gets the flipped arrow.
    /// </summary>
    void SetArrawPosition(GameObject obj)
    {
        RectTransform f = obj.GetComponent<RectTransform>();
        Vector3[] corners = new Vector3[4];
        f.GetWorldCorners(corners);
        Vector3 p1 = Camera.main.WorldToViewportPoint(corners[0]);
        if (p1.y > 0.75f)
        {
            Vector3 position = (corners[0] + corners[3]) / 2f;
            CommonObjects.Inst.tutorialFocus.Inst.transform.position = position;
            CommonObjects.Inst.tutorialFocus.Inst.transform.localScale = new Vector3(1, -1, 1);//箭头旋转180
        }
        else
        {
            Vector3 position = (corners[1]+ corners[2]) / 2f;
            CommonObjects.Inst.tutorialFocus.Inst.transform.position = position;
            CommonObjects.Inst.tutorialFocus.Inst.transform.localScale = new Vector3(1,1,1);
        }
    }

    IEnumerator WaitSeconds(float t)
    {
        yield return new WaitForSeconds(t);
        GoToNextStep();
    }

    GameObject FindObject(string _path)
    {
        // Paths are relative to the UI root and use Transform.Find slash syntax; an unknown path
        // logs an error and returns null.
        Transform tr = CommonObjects.Inst.uiroot.transform.Find(_path);
        if (tr == null)
        {
            Debug.LogErrorFormat("invalid target object at {0}", _path);
            return null;
        }
        return tr.gameObject;
    }


    public void SetUIRootRaycasterMask(bool doMask)
    {
        // Sets the flag on every registered MyGraphicRaycaster; what the flag blocks is up to that
        // class.
        List<MyGraphicRaycaster> casters = MyGraphicRaycaster.allCasters;
        for (int i = 0; i < casters.Count; i++)
        {
            casters[i].doTutorialMask = doMask;
        }
    }
}
