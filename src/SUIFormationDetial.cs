/*
 * Draws the detail panel for one formation under a given content object and sends the use and
 * reset requests. The constructor binds the labels, the icon and the two buttons. UpdateData first
 * redraws the static text and icon, but only when the prototype ID differs from the stored
 * template, then stores the new template and redraws the level-dependent fields. Use sends its
 * request at once, while Reset first asks for confirmation with the price. Both show a waiting
 * overlay, which the owning list window hides when the reply message arrives.
 */
using UnityEngine;

class SUIFormationDetial : Observer 
{
	private GameObject mContentObj = null;
	
	private UILabel labelPropFront = null;
	private UILabel labelPropBack = null;
	private UILabel labelName = null;
	private UILabel labelLevel = null;
	private UILabel labelDesc = null;
	
	private UISprite spIcon = null;

	private SUIImageButton btnUse = null;
	private SUIImageButton btnReset = null;

	/// <summary>
	/// The template drawn last; it stays null until the first UpdateData, and no member sets it
	/// back to null.
	/// </summary>
	private FormationTable.Template mFormationInfo = null;
	
	public SUIFormationDetial( GameObject contentObj_ )
	{
		mContentObj = contentObj_;

		Transform content = mContentObj.transform.FindChild("content");

		labelPropFront = content.FindChild("layer_attr/label_prop_front").gameObject.GetComponent<UILabel>();
		labelPropBack = content.FindChild("layer_attr/label_prop_back").gameObject.GetComponent<UILabel>();
		labelName = content.FindChild("label_name").gameObject.GetComponent<UILabel>();
		labelLevel = content.FindChild("label_level").gameObject.GetComponent<UILabel>();
		labelDesc = content.FindChild("label_des").gameObject.GetComponent<UILabel>();

		spIcon = content.FindChild("sp_icon").gameObject.GetComponent<UISprite>();

		btnUse = mContentObj.transform.transform.FindChild("btn_use").gameObject.GetComponent<SUIImageButton>();
		btnUse.onBtnClick = OnUse;


		btnReset = mContentObj.transform.transform.FindChild("btn_reset").gameObject.GetComponent<SUIImageButton>();
		btnReset.onBtnClick = OnReset;
	}
	
	public void OnFinish()
	{
		mContentObj = null;
	}
	
	public void OnShow(FormationTable.Template formationInfo_)
	{
		UpdateData(formationInfo_);
	}
	
	public void UpdateData(FormationTable.Template formationInfo_)
	{
		// Must run before mFormationInfo is replaced, because it compares the new ID with the
		// previous one.
		UpdateBase(formationInfo_);
		
		mFormationInfo = formationInfo_;
		UpdateChange();
	}
	
	private void UpdateBase(FormationTable.Template formationInfo_)
	{
		// The first call always draws because mFormationInfo is null; a repeat of the same ID
		// skips the text and icon writes.
		if ( mFormationInfo != null && mFormationInfo.prototypeID == formationInfo_.prototypeID )
		{
			return;
		}
		
		// Turns the two-character sequence backslash-n in the table text into real line breaks.
		labelDesc.text = formationInfo_.summary.Replace("\\n" , "\n" ); 
		
		labelName.text = formationInfo_.nameStr; 
		
		spIcon.spriteName = formationInfo_.iconResIndex;
	}
	
	private void UpdateChange()
	{
		Formation logicData = Game.GetInstance().home.logicMainChar.GetFormationLogicData( mFormationInfo.prototypeID );
		
		// Falls back to level 1 when the character has no logic data for this formation.
		int level = 1;
		
		if ( logicData != null)
		{
			level = logicData.level;
		}
		
		labelLevel.text = SUITools.GetLevelString(level);
		labelPropFront.text = mFormationInfo.GetFieldsString(level,0);
		labelPropBack.text = mFormationInfo.GetFieldsString(level,1);
		
		Formation currentFormation_ = Game.GetInstance().home.logicMainChar.currentFormation;

		// Use is hidden when this formation is already the character's current one.
		btnUse.gameObject.SetActive( !( currentFormation_.formation.prototypeID == mFormationInfo.prototypeID ) );
	}
	
	private void OnUse( GameObject eventObj )
	{
		if ( mFormationInfo == null )
		{
			Debug.LogError("current formation is null");
			return;
		}
		
		SUIWaiting.GetInstance().ShowSelf();
		UILogic.GetInstance().UseFormation(mFormationInfo.prototypeID);
	}

	private void OnReset( GameObject o )
	{
		if ( mFormationInfo == null )
		{
			Debug.LogError("current formation is null");
			return;
		}

		int resetPrice = Game.GetInstance().home.logicMainChar.myParams.formationResetGold;
		// The tip text is a format string whose {0} receives the reset price.
		string msg = string.Format(DataMngr.GetText( "UITXT_FORMATION_RESET_TIPS" ) , resetPrice );

		// DoReset runs only through the message box's confirm action.
		SUIMessagebox.GetInstance().ShowWithAction(DoReset,msg,DataMngr.GetText( "UITXT_FORMATION_RESET_BTN" ), null); 
	}
	private void DoReset()
	{
		// Same guard as OnUse, checked again when the confirmation fires.
		if ( mFormationInfo == null )
		{
			Debug.LogError("current formation is null");
			return;
		}
		SUIWaiting.GetInstance().ShowSelf();
		UILogic.GetInstance().ResetFormation(mFormationInfo.prototypeID);
	}
}
