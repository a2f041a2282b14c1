/*
 * Draws the floating header above one battle unit: either a name plate with a soldier icon, or an
 * HP bar, a second bar fed by the Xp values, and up to three buff category icons. Setters cache
 * values in fields and push them to widgets only while the header is not hidden. Enable(true)
 * re-applies the whole cached state, so values set while hidden appear once the header is shown
 * again. Buffs arrive as prototype IDs, are looked up and sorted into three de-duplicated lists,
 * and UpdateBuff turns the non-empty lists into icons. Name changes set a countdown that OnRefresh
 * consumes to re-lay the name plate over the following refreshes.
 */
using UnityEngine;
using System.Collections.Generic;

class SUIBattleHeader : SUIWidget
{
    // 全局控制战斗部分的表现，主要是为了导播演示使用，
    // 播放CG的时候，此属性应当为false; 正常战斗的时候为true
    public static bool IsFight = false;
    /// <summary>
    /// Indexed by a buff type value minus one in UpdateBuff, so the order of these names has to
    /// follow the values of Buff, DeBuff and Ctrl.
    /// </summary>
    private static string[] buffIconName = new string[]
        {
            "icon_buff_1",
            "icon_buff_2",
            "icon_buff_3"
        };
    /// <summary>
    /// Number of icon slots looked up in OnInit; it equals the number of buff lists, so UpdateBuff
    /// fills at most every slot and never indexes past the end.
    /// </summary>
    private const int mBuffTypeCount = 3;

    private GameObject layerData;
    private UIProgressBar barHp;
    private UIProgressBar barMp;
    private GameObject layerName;
    private UILabel labelName;
    private UISprite spNameBg;
    private UISprite spSoldier;

    private CharTable.Template charTemplate;
    private Vector3 pos = Vector3.zero;
    /// <summary>
    /// These start at 1 so the bar ratios divide by a non-zero value before the setters run; the HP
    /// ratio starts at 1 (full) and the Xp ratio at 0.
    /// </summary>
    private float maxHp = 1;
    private float currHp = 1;
    private float maxXp = 1;
    private float currXp = 0;
    /// <summary>
    /// When true, setters only cache values, and Enable keeps the widget inactive whatever it is
    /// asked to do.
    /// </summary>
    private bool isHide = false;
    /// <summary>
    /// Horizontal gap between the name label and its background, measured in OnInit and doubled in
    /// ResetNamePos as padding.
    /// </summary>
    private float nameOffset = 0;
    private string name = null;
    private List<UISprite> iconBuffList;
    private List<BuffTable.Template> buffList;
    private List<BuffTable.Template> deBuffList;
    private List<BuffTable.Template> ctrlBuffList;

    /// <summary>
    /// mFlag is set to freshCount whenever the name may change, and each ResetNamePos that actually
    /// runs lowers it, so the plate is re-laid for up to ten refreshes. While the header is hidden
    /// or the data layer is showing, ResetNamePos returns early without counting down, so the
    /// pending re-layout waits until the name layer is visible.
    /// </summary>
    private int freshCount = 10;
    private int mFlag = 0;

    public SUIBattleHeader()
    {
        iconBuffList =
            new List<UISprite>();
        buffList =
            new List<BuffTable.Template>();
        deBuffList =
            new List<BuffTable.Template>();
        ctrlBuffList =
            new List<BuffTable.Template>();
    }

    public void SetCharPrototypeID(
        int prototypeID)
    {
        // The template drives the name and soldier sprite here and again in Enable(true), which
        // reads charTemplate.soldierType, so this needs to run before the header is first enabled.
        charTemplate =
            DataMngr.GetCharTemplate(prototypeID);
        if (!isHide)
        {
            name = charTemplate.name;
            labelName.text = name;
            spSoldier.spriteName =
                string.Format("soldier_{0}", charTemplate.soldierType);
        }
        UpdateBuff();

        mFlag = freshCount;
    }

    public void SetCharName(
        string characterName)
    {
        name = characterName;
        if (!isHide)
        {
            labelName.text = name;
        }
        mFlag = freshCount;
    }

    public void SetPosition(
        Vector3 pos_)
    {
        // With no main camera the screen point stays at the origin, so the header lands at the
        // bottom-left corner of the screen.
        Vector3 pos3D = Vector3.zero;
        if (Camera.main != null)
        {
            pos3D = Camera.main.WorldToScreenPoint(pos_);
        }

        // Converts the screen point into the UI camera's world space; z is zeroed so the header
        // sits on the UI plane. The result is cached so Enable(true) can restore it after a hide.
        Vector3 posUI = SUIMngr.GetInstance().uiCamera.ScreenToWorldPoint(pos3D);
        posUI.z = 0;
        pos = posUI;
        if (!isHide)
        {
            wgInstance.transform.position = pos;
        }
    }

    public void SetMaxHp(int v)
    {
        // Ratio example: currHp 30 and maxHp 120 give a bar value of 0.25.
        maxHp = (float)v;
        if (!isHide)
        {
            barHp.value = currHp / maxHp;
        }
    }

    public void SetCurrHp(int v)
    {
        currHp = (float)v;
        if (!isHide)
        {
            barHp.value = currHp / maxHp;
        }
    }

    public void SetMaxXp(int v)
    {
        maxXp = (float)v;
        if (!isHide)
        {
            barMp.value = currXp / maxXp;
        }
    }

    public void SetCurrXp(int v)
    {
        currXp = (float)v;
        if (!isHide)
        {
            barMp.value = currXp / maxXp;
        }
    }

    public void Hide(bool b)
    {
        // Hiding goes through Enable(false); un-hiding calls Enable(true), which re-applies every
        // cached value.
        isHide = b;
        Enable(!isHide);
    }

    public void Enable(bool b)
    {
        // isHide overrides the argument: a hidden header stays inactive even when Enable(true) is
        // requested.
        if (isHide){
            wgInstance.SetActive(false);
            return;
        }
        wgInstance.SetActive(b);
        if (b)
        {
            // The layer choice comes first because UpdateBuff and ResetNamePos both skip their
            // work when their layer is inactive.
            changeHeader();

            if (name != null)
            {
                labelName.text = name;
                // Re-arms the name-plate layout for the coming refreshes.
                mFlag = freshCount;
            }
            spSoldier.spriteName =
                string.Format("soldier_{0}", charTemplate.soldierType);
            wgInstance.transform.position = pos;
            barHp.value = currHp / maxHp;
            barMp.value = currXp / maxXp;
            UpdateBuff();
        }
    }

    public void AddBuff(int buffPID)
    {
        BuffTable.Template bufft =
            DataMngr.GetBuffTemplate(buffPID);
        // None returns without touching the icons; each of the other three types goes to its own
        // list.
        if (bufft.buffType == BuffTable.Template.BuffType.None)
        {
            return;
        }
        else if (bufft.buffType == BuffTable.Template.BuffType.Buff)
        {
            // AddToList keeps one entry per prototype ID, so adding the same buff twice lists it
            // once and a single RemoveBuff drops it.
            AddToList(buffList, bufft);
        }
        else if (bufft.buffType == BuffTable.Template.BuffType.DeBuff)
        {
            AddToList(deBuffList, bufft);
        }
        else if (bufft.buffType == BuffTable.Template.BuffType.Ctrl)
        {
            AddToList(ctrlBuffList, bufft);
        }
        UpdateBuff();
    }

    public void RemoveBuff(int buffPID)
    {
        BuffTable.Template bufft =
            DataMngr.GetBuffTemplate(buffPID);
        if (bufft.buffType == BuffTable.Template.BuffType.None)
        {
            return;
        }
        else if (bufft.buffType == BuffTable.Template.BuffType.Buff)
        {
            RemoveFromList(buffList, bufft);
        }
        else if (bufft.buffType == BuffTable.Template.BuffType.DeBuff)
        {
            RemoveFromList(deBuffList, bufft);
        }
        else if (bufft.buffType == BuffTable.Template.BuffType.Ctrl)
        {
            RemoveFromList(ctrlBuffList, bufft);
        }
        UpdateBuff();
    }

    public void ClearBuff()
    {
        buffList.Clear();
        deBuffList.Clear();
        ctrlBuffList.Clear();
        UpdateBuff();
    }

    public void ShowBuffTips()
    {
		// Tips are suppressed while a skill animation plays and when there is nothing to list.
		if(Game.GetInstance().uiBattle.isSkillPlay){
			return;
		}
        
        if (buffList.Count == 0 && 
            deBuffList.Count == 0 && 
            ctrlBuffList.Count == 0)
        {
            return;
        }
        
        // The three lists are passed together with the cached name and the widget's local position
        // as the anchor.
        SUIDetailTips.GetInstance().ShowBuffDetailTips(
            wgInstance,
            wgInstance.transform.localPosition,
            name,
            buffList,
            deBuffList,
            ctrlBuffList,
            DetailTipsTweenType.Auto);
    }

    public void HideBuffTips()
    {
        SUIDetailTips.GetInstance().HideSelf();
    }

    //control header layer show/hide
    public void changeHeader()
    {
        // IsFight true shows the data layer (bars and buffs) and hides the name layer; false does
        // the opposite, so only one of them is visible after this call.
        layerData.SetActive(IsFight);
        layerName.SetActive(!IsFight);
    }
    
    protected override bool OnInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_battle/ui_battle_header", parent))
        {
            return false;
        }
        Transform comTransform =
            wgInstance.GetComponent<Transform>();

        layerName = comTransform.FindChild("layer_name").gameObject;
        spSoldier = comTransform.FindChild("layer_name/sp_soldier").gameObject.GetComponent<UISprite>();
        spNameBg = comTransform.FindChild("layer_name/sp_name_bg").gameObject.GetComponent<UISprite>();
        labelName = comTransform.FindChild("layer_name/label_name").gameObject.GetComponent<UILabel>();
        // Measured once from the prefab layout, before any refresh moves the name layer.
        nameOffset = labelName.gameObject.transform.localPosition.x -
            spNameBg.gameObject.transform.localPosition.x;

        layerData = comTransform.FindChild("layer_data").gameObject;
        barHp = comTransform.FindChild("layer_data/bar_hp").gameObject.GetComponent<UIProgressBar>();
        barMp = comTransform.FindChild("layer_data/bar_mp").gameObject.GetComponent<UIProgressBar>();

        Transform layerBuff = comTransform.FindChild("layer_data/layer_buff");
        // Slots are looked up as sp_icon_0 to sp_icon_2 under layer_buff, and their list order is
        // the display order.
        for (int i = 0; i < mBuffTypeCount; i++)
        {
            UISprite iconBuff = layerBuff.FindChild(string.Format("sp_icon_{0}", i)).gameObject.GetComponent<UISprite>();
            iconBuffList.Add(iconBuff);
        }

        return true;
    }

    protected override void OnFinish()
    {
        charTemplate = null;
        iconBuffList.Clear();
        iconBuffList = null;
        buffList.Clear();
        buffList = null;
        deBuffList.Clear();
        deBuffList = null;
        ctrlBuffList.Clear();
        ctrlBuffList = null;
    }

    protected override bool OnRefresh()
    {
        // Runs the name layout while the countdown set by SetCharName, SetCharPrototypeID or
        // Enable is positive.
        if (mFlag > 0)
        {
            ResetNamePos();
        }
        return true;
    }

    private void UpdateBuff()
    {
        if (isHide || !layerData.activeSelf)
        {
            return;
        }

        // Slots fill from the first one, and only for non-empty categories, in the order Buff,
        // DeBuff, Ctrl. Example: with no buffs but one debuff and one control effect, slot 0 shows
        // the debuff icon, slot 1 the control icon, and slot 2 is hidden.
        int index = 0;
        if (0 < buffList.Count)//this header has a buff from "buffList"
        {
            iconBuffList[index].gameObject.SetActive(true);
            iconBuffList[index].spriteName = buffIconName[BuffTable.Template.BuffType.Buff - 1];
            index++;
        }
        if (0 < deBuffList.Count)//this header has a buff from "deBuffList"
        {
            iconBuffList[index].gameObject.SetActive(true);
            iconBuffList[index].spriteName = buffIconName[BuffTable.Template.BuffType.DeBuff - 1];
            index++;
        }
        if (0 < ctrlBuffList.Count)//this header has a buff from "ctrlBuffList"
        {
            iconBuffList[index].gameObject.SetActive(true);
            iconBuffList[index].spriteName = buffIconName[BuffTable.Template.BuffType.Ctrl - 1];
            index++;
        }
        for (int i = index; i < iconBuffList.Count; i++)//hide others icon
        {
            iconBuffList[i].gameObject.SetActive(false);
        }
    }

    private void ResetNamePos()
    {
        if (isHide || !layerName.activeSelf)
        {
            return;
        }

        // The background width is the label's scaled width plus padding on both sides. Example:
        // label width 100 at scale 1 and nameOffset 10 give width 120; with the background at
        // local x 0, off is 120 and the layer moves to x -60, half the plate's extent to the left.
        var width = labelName.width * labelName.gameObject.transform.localScale.x + nameOffset * 2.0f;
        spNameBg.width = (int)width;
        float off = (spNameBg.gameObject.transform.localPosition.x + width);
        float px = -off / 2.0f;
        Vector3 localPos = new Vector3(px, layerName.transform.localPosition.y, layerName.transform.localPosition.z);
        layerName.transform.localPosition = localPos;
        
        // Counts down only after a real layout; the early return above leaves the countdown
        // pending.
        mFlag--;
    }

    private void AddToList(
        List<BuffTable.Template> listTemp,
        BuffTable.Template targetBuff)//judge the targetbuff exists in buffList or not
    {
        // Compares by prototypeID rather than by reference, so templates looked up separately for
        // the same ID still match.
        bool alreadyListed = false;
        for (int i = 0; i < listTemp.Count; i++)
        {
            var bufft = listTemp[i];
            if (bufft.prototypeID == targetBuff.prototypeID)
            {
                alreadyListed = true;
                break;
            }
        }
        if (alreadyListed)
        {
            return;
        }
        listTemp.Add(targetBuff);
    }

    private void RemoveFromList(
        List<BuffTable.Template> listTemp,
        BuffTable.Template targetBuff)//judge the targetbuff exists in buffList or not
    {
        for (int i = 0; i < listTemp.Count; i++)
        {
            var bufft = listTemp[i];
            if (bufft.prototypeID == targetBuff.prototypeID)
            {
                // Removes the matching entry and breaks at once, so the loop never continues over
                // the changed list; at most one entry goes, which fits AddToList keeping one entry
                // per ID.
                listTemp.Remove(bufft);
                break;
            }
        }
    }
}
