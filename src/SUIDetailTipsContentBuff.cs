/*
 * Builds a buff tooltip. SetData stores a name and three buff lists, and SetInfo writes the name,
 * shows one layer for each list that is not empty and stacks those layers downward. GetBuffDesc
 * joins each list into newline-separated descriptions, and FillLayerData places the layer at the
 * current running height. The height each layer adds is summed in dynamicHeight, which
 * CalculateBgHeight turns into the background height. SetData must run before SetInfo, and the
 * lists it passes are kept by reference.
 */
using System.Collections.Generic;
using UnityEngine;

public class SUIDetailTipsContentBuff : SUIDetailTipsContentBase
{
	private const int mlabelborder = 5;

	private UILabel labelName;

	private List<BuffTable.Template> buffList = new List<BuffTable.Template>();

	private List<BuffTable.Template> debuffList = new List<BuffTable.Template>();

	private List<BuffTable.Template> controlledList = new List<BuffTable.Template>();

	private GameObject layerBuff;

	private GameObject layerDebuff;

	private GameObject layerControlled;

	/// <summary>
	/// Running downward offset for the next layer. SetInfo resets it to 60 on each call, so
	/// repeated calls do not keep growing it.
	/// </summary>
	private float dynamicHeight;

	private string name;

	public SUIDetailTipsContentBuff(GameObject _contentObj, DetailTipsType _type)
	{
		this.labelborder = 5;
		this.mContentObj = _contentObj;
		this.mDetailTipsType = _type;
		this.widgetBg = this.mContentObj.transform.FindChild("sp_buff_bg").GetComponent<UISprite>();
		this.widgetBg.alpha = bgAlphaValue;
		this.labelName = this.mContentObj.transform.FindChild("label_char_name").GetComponent<UILabel>();
		this.layerBuff = this.mContentObj.transform.FindChild("layer_buff").gameObject;
		this.layerDebuff = this.mContentObj.transform.FindChild("layer_debuff").gameObject;
		this.layerControlled = this.mContentObj.transform.FindChild("layer_controlled").gameObject;
	}

	public void SetData(string _name, List<BuffTable.Template> _buffList, List<BuffTable.Template> _debuffList, List<BuffTable.Template> _controlledList)
	{
		this.name = _name;
		this.buffList = _buffList;
		this.debuffList = _debuffList;
		this.controlledList = _controlledList;
	}

	private void CalculateBgHeight()
	{
		this.widgetBg.height = (int)this.dynamicHeight + this.labelborder;
	}

	/// <summary>
	/// Places the layer at x 10 and y = -dynamicHeight, so it must run before the caller adds the
	/// returned amount. It returns 40 plus the label height multiplied by bgAlphaValue.
	/// </summary>
	private float FillLayerData(GameObject _layerObj, string _content)
	{
		UILabel component = _layerObj.transform.FindChild("label_desc").GetComponent<UILabel>();
		component.text = _content;
		_layerObj.transform.localPosition = new Vector3(10f, this.dynamicHeight * -1f, 0f);
		return 40f + (float)component.height * bgAlphaValue;
	}

	/// <summary>
	/// Puts a newline between entries but not after the last one. For example, descriptions "A" and
	/// "B" give "A\nB", and an empty list gives an empty string.
	/// </summary>
	private string GetBuffDesc(List<BuffTable.Template> _buffData)
	{
		string text = string.Empty;
		for (int i = 0; i < _buffData.Count; i++)
		{
			if (i != _buffData.Count - 1)
			{
				text = text + _buffData[i].buffDes + "\n";
			}
			else
			{
				text += _buffData[i].buffDes;
			}
		}
		return text;
	}

	public override void SetInfo()
	{
		this.labelName.text = this.name;
		this.dynamicHeight = 60f;
		// Hiding all three layers first keeps a layer from an earlier call hidden when its list is
		// now empty.
		this.layerBuff.SetActive(false);
		this.layerDebuff.SetActive(false);
		this.layerControlled.SetActive(false);
		// The order buff, debuff, controlled fixes the top-to-bottom stacking. A null list throws
		// on Count here.
		if (this.buffList.Count != 0)
		{
			this.layerBuff.SetActive(true);
			this.dynamicHeight += this.FillLayerData(this.layerBuff, this.GetBuffDesc(this.buffList));
		}
		if (this.debuffList.Count != 0)
		{
			this.layerDebuff.SetActive(true);
			this.dynamicHeight += this.FillLayerData(this.layerDebuff, this.GetBuffDesc(this.debuffList));
		}
		if (this.controlledList.Count != 0)
		{
			this.layerControlled.SetActive(true);
			this.dynamicHeight += this.FillLayerData(this.layerControlled, this.GetBuffDesc(this.controlledList));
		}
		this.CalculateBgHeight();
	}
}
