/*
 * Wraps one tab GameObject as a two-state button: state 0 is normal and state 1 is selected, each
 * with its own background sprite, label scale, colours and panel depth. The tab group type given
 * at construction chooses those styles, and a click reports this tab's fixed index through the
 * delegate it was given.
 */
using UnityEngine;

internal class SUITabBtn
{
	public delegate void OnSelectDelegate(int index);
	
	private GameObject tabObject = null;
	
	public SUIImageButton btnTab = null;
	private UISprite spBg = null;
	private UILabel labelText = null;
	
	private UIPanel mPanel = null;
	private GameObject enableFlag = null;
	
	private OnSelectDelegate mOnSelect = null;
	
	/// <summary>
	/// Base depth for the tab's UIPanel; the selected state adds 10.
	/// </summary>
	private int mPanelDepth = 0;
	
	//0 : 正常状态,
	//1 : 选中状态
	private int currState = -1;
	private int currIndex = -1;
	
	/// <summary>
	/// Default style values, which the group type in the constructor may replace.
	/// </summary>
	private string spName_0 = "tab_0";
	private string spName_1 = "tab_1";
	
	private float labelSize_0 = 1.0f;
	private float labelSize_1 = 1.14f;
	
	private Color labelColor_0 = new Color(33/255f,67/255f,94/255f);
	private Color labelColor_1 = new Color(1, 213/255f, 104/255f);
	
	private Color labelEffColor_0 = new Color(80/255f,209/255f,247/255f);
	private Color labelEffColor_1 = new Color(33/255f,67/255f,94/255f);
	
	
	public SUITabBtn(GameObject tabObj_ , int index_, OnSelectDelegate onSelect_ , int panelDepth_ , UI_TAB_GROUP_TYPE type_ )
	{
		this.mOnSelect = onSelect_;
		this.tabObject = tabObj_;
		this.currIndex = index_;
		this.mPanelDepth = panelDepth_;
		
		Transform tran = tabObject.transform;
		
		this.mPanel = tabObject.GetComponent<UIPanel>();
		btnTab = tabObject.GetComponent<SUIImageButton>();
		btnTab.setSoundIndex("ui/ui_base_tab");
		btnTab.onBtnClick = OnClick;
		
		// The tab needs button and label children plus UIPanel and SUIImageButton components on
		// itself; the flag child is optional and starts hidden.
		spBg = tran.FindChild("button").gameObject.GetComponent<UISprite>();
		labelText = tran.FindChild("label").gameObject.GetComponent<UILabel>();
		
		Transform flag = tran.FindChild("flag");
		if (null != flag) 
		{
			enableFlag = flag.gameObject;
			enableFlag.SetActive(false);
		}
		
		// IN_BUTTON sets its own sprites and colours with the same label scale in both states;
		// Singular restates the defaults; other types keep the field values.
		if ( type_ == UI_TAB_GROUP_TYPE.IN_BUTTON )
		{
			spName_0 = "tab_com_1";
			spName_1 = "tab_com_0";
			
			labelSize_0 = 1.14f;
			labelSize_1 = 1.14f;
			labelColor_0 = new Color(1f, 1f, 1f);
			labelColor_1 = new Color(1f, 244/255f, 0.17647058823529411764705882352941f);
			labelEffColor_0 = new Color( 33/255f,67/255f,94/255f);
			labelEffColor_1 = new Color(0.46666666666666666666666666666667f, 0.16862745098039215686274509803922f, 0.10980392156862745098039215686275f);
		}
		else if ( type_ == UI_TAB_GROUP_TYPE.Singular )
		{
			spName_0 = "tab_0";
			spName_1 = "tab_1";
			
			labelSize_0 = 1f;
			labelSize_1 = 1.14f;
			
			labelColor_0 = new Color(33/255f,67/255f,94/255f);
			labelColor_1 = new Color(1, 213/255f, 104/255f);
			
			labelEffColor_0 = new Color(80/255f,209/255f,247/255f);
			labelEffColor_1 = new Color(33/255f,67/255f,94/255f);
		}
		
		// currState starts at -1, so this first call is not skipped and applies the normal style.
		SetTabBtnState(0);
	}
	
	/// <summary>
	/// 设置按钮状态
	/// </summary>
	public void SetTabBtnState(int state_)
	{
		// Repeated calls with the same state do nothing.
		if ( currState == state_ )
		{
			return ;
		}
		
		currState = state_;
		
		if ( 0 == currState )	//正常状态
		{
			spBg.spriteName = spName_0;
			labelText.gameObject.transform.localScale = Vector3.one * labelSize_0;
			labelText.color = labelColor_0;
			labelText.effectColor = labelEffColor_0;
			
			btnTab.isEnabled = true;
			mPanel.depth = mPanelDepth;
		}
		else 					//选中状态
		{
			spBg.spriteName = spName_1;
			labelText.gameObject.transform.localScale = Vector3.one * labelSize_1;
			labelText.color = labelColor_1;
			labelText.effectColor = labelEffColor_1;
			
			btnTab.isEnabled = true;
			// The raised depth draws the selected tab above its neighbours.
			mPanel.depth = mPanelDepth + 10;
		}
	}
	
	public int GetCurrIndex()
	{
		return currIndex;
	}
	
	public void SetEnableFlag(bool isShow)
	{
		// Uses the optional flag child; tabs without it are skipped.
		if (null != enableFlag)
		{
			enableFlag.SetActive(isShow);
		}
	}
	
	private void OnClick(GameObject eventObj)
	{
		if ( null !=  this.mOnSelect )
		{
			this.mOnSelect( this.currIndex );
		}
	}
	
	
}
