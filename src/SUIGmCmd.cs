/*
 * A GM command dialog: the text typed in the input is split on spaces and sent to the server as a
 * GMCmd message, one parameter per non-empty word. Tapping the head area shows the next line of a
 * built-in help list, one command syntax per tap, cycling back to the first after the last. The
 * dialog is placed on the special UI layer when it is created.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System;

class SUIGmCmd : SUIDialog 
{
	private SUIImageButton btnCmd;
	private UILabel labelCmd;

	private UILabel inputName;
	private UIInput inputLabel;

	SUIImageButton trickBtn;

	/// <summary>
	/// Index of the next help line to show in OnShowCmd.
	/// </summary>
	private int cmdParser = 0;

	private String[] CmdTexts = {
		"刻钱: showmoney num（默认10000）",
		"刻道具: additem id num（道具Id或索引，数量 默认1）",
		"刻装备: addequip id (装备ID或索引)",
        "刻武将: addchar id (角色ID或索引)",
        "刻武将: addmorechar idbegin idend(角色ID)",
        "通关: missionover id(关卡ID, 不填默认通关全部关卡)",
        "无敌: immortal (再用一次变回肉身)",
        "升级(当前阵中的角色): levelup lv (级别, 不填默认升至最高级)",
        "刻碎片: addpiece 碎片id 碎片位置 碎片个数（碎片位置为0表示随机，个数可不填）",
        "GM送礼: addgift 账号 掉落物ID 数量 (账号不填则给全服发奖)",
    };

	private void InitComponents()
	{
		Transform trUIWidget = wgInstance.transform.FindChild("ui_dialog/ui_dialog_content");
		btnCmd = trUIWidget.FindChild("btn_cmd").gameObject.GetComponent<SUIImageButton>();
		btnCmd.onBtnClick = OnCmd;

		labelCmd = trUIWidget.FindChild("layer_intro/label_cmd").gameObject.GetComponent<UILabel>();

		inputName = trUIWidget.FindChild("input/label_name").gameObject.GetComponent<UILabel>();
		// The UIInput sits on the parent of the label that holds the typed text.
		inputLabel = inputName.transform.parent.gameObject.GetComponent<UIInput>();
		UIEventListener.Get(inputLabel.gameObject).onClick = OnClick;

		//trick radio button
		trickBtn = trUIWidget.FindChild("layer_base_info/layer_head").gameObject.GetComponent<SUIImageButton>();
		UIEventListener.Get(trickBtn.gameObject).onClick = OnShowCmd;
	}

	protected override bool OnDialogInit(GameObject parent)
	{
		//create widget.
		if (! CreateByRes("UI/widgets/ui_gmcmd/ui_gm_house", parent))
		{
			return false;
		}
		if (null == wgInstance)
		{
			Debug.LogError("not found widget prefab [ui_gm_house]");
			return false;
		}
		mThisLayer = UI_LAYER_SPECIAL;

		//get components.
		InitComponents();

		return true;
	}

	protected override void OnDialogFinish()
	{
		btnCmd = null;
		inputName = null;
		inputLabel = null;
		trickBtn = null;
	}

	protected override  bool OnDialogRefresh()
	{
		return true;
	}

	void OnClick(GameObject go)
	{

	}

	void OnCmd(GameObject go)
	{
		// Splits on single spaces, so "additem  5 2" gives "additem", "", "5", "2"; the empty word
		// is skipped below, giving three parameters.
		string[] words =  System.Text.RegularExpressions.Regex.Split(inputName.text," ");
		
		if (words.Length > 0)
		{
			Elvaro.Proto.GMCmd req = new Elvaro.Proto.GMCmd();
			
			for (int i = 0 ; i < words.Length ; i ++)
			{
				if (words[i].Length > 0)
				{
					req.@params.Add (words[i]);
				}
			}
			
			if (req.@params.Capacity > 0)
			{
				// GM命令
				NetMsg.GetInstance().net.SendData<Elvaro.Proto.GMCmd>(Elvaro.Proto.CmdType.GM_CMD, req);
			}
		}
	}

    void OnShowCmd(GameObject go)
    {
        labelCmd.gameObject.SetActive(true);
        // Wraps around: with the ten entries, the eleventh tap finds cmdParser at 10, resets it to
        // 0 and shows the first line again.
        if (CmdTexts.Length <= cmdParser)
        {
            cmdParser = 0;
        }

        labelCmd.text = CmdTexts[cmdParser];
        cmdParser++;
    }
}
