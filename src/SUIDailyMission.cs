/*
 * Shows a full-screen list of daily missions beside a detail panel for the selected one.
 * ShowWithMission stores the template list and shows the window. Each show then runs UpdateData,
 * which picks the default mission, fills the panel through OnShowMission and scrolls the list.
 * While the window is shown it listens for the mission-start reply and mission sync messages.
 * Pooled MissionCell rows read their mission by index through GetMissionTemplate and call
 * OnShowMission when tapped, and both the panel and each row's highlight read the shared selection
 * in m_curMissionTemplate. The fight button asks for the level to start and waits for the reply
 * before entering battle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class SUIDailyMission : SUIWinFull
{
	/// <summary>
	/// One pooled row of the mission list. The scroll view reuses rows, so a row learns which
	/// mission it shows only in UpdateItemData, from currIndex, and keeps that template for
	/// highlighting and selection.
	/// </summary>
	private class MissionCell : SUIScrollItem
	{
		private SUIDailyMission root;
		
		private GameObject objectLock;
		private GameObject objectFight;
		private GameObject objectLight;
		
		private UILabel labelTitleLock;
		private UILabel labelTitleFight;
		private UILabel labelLevel;
		
		private SUIImageButton btnSelect;
		
		/// <summary>
		/// The last template drawn by UpdateItemData. It stays null until then, so OnTimeRefresh
		/// leaves the highlight alone on a row that was never filled.
		/// </summary>
		private MissionTable.Template missionTemplate;
		
		public MissionCell(SUIDailyMission root, GameObject parent, int index)
		{
			this.root = root;
			
			// Each row instantiates its own copy of the item prefab under the grid; the index only
			// makes the object name unique.
			itemObject = SUIWidget.CreateChildByRes("UI/widgets/ui_dailymission/ui_mission_item", parent);
			itemObject.name = string.Format("ui_mission_cell_{0}", index);
			
			Transform tf = itemObject.transform;
			objectLock = tf.FindChild("layer_lock").gameObject;
			objectFight = tf.FindChild("layer_fight").gameObject;
			objectLight = tf.FindChild("layer_light").gameObject;
			
			labelTitleLock = objectLock.transform.FindChild("label_title").gameObject.GetComponent<UILabel>();
			labelTitleFight = objectFight.transform.FindChild("label_title").gameObject.GetComponent<UILabel>();
			// The level requirement label sits in the lock layer, so it is seen only while the row
			// is locked.
			labelLevel = objectLock.transform.FindChild("label_level").gameObject.GetComponent<UILabel>();
			
			btnSelect = objectFight.transform.FindChild("btn_select").gameObject.GetComponent<SUIImageButton>();
			btnSelect.onBtnClick = OnSelected;
		}
		
		public override void Finish()
		{
			GameObject.Destroy(itemObject);
			itemObject = null;
		}
		
		public override void UpdateItemData()
		{
			// An index past the end of the list, or a missing list, yields null, which hides the
			// spare pooled row. For example, 8 rows for 5 missions hides rows 5 to 7.
			MissionTable.Template template = root.GetMissionTemplate(currIndex);
			if(template == null){
				itemObject.SetActive(false);
				return;
			}
			itemObject.SetActive(true);
			
			this.missionTemplate = template;
			// A row is locked when the character's level is below permitLevel. With permitLevel 20
			// and level 15, the lock layer shows the name and the formatted opening level, and the
			// fight layer holding the select button is hidden.
			if ( Game.GetInstance().home.logicMainChar.character.level < this.missionTemplate.permitLevel) {
				objectLock.SetActive(true);
				objectFight.SetActive(false);
				labelTitleLock.text = this.missionTemplate.missionName;
				labelLevel.text = string.Format(DataMngr.GetText("UITXT_MISSION_LV_OPEN"), this.missionTemplate.permitLevel);
			}
			else {
				objectLock.SetActive(false);
				objectFight.SetActive(true);
				
				labelTitleFight.text = this.missionTemplate.missionName;
			}
		}
		
		public override void OnTimeRefresh()
		{
			// Compares by reference with the window's selection, so only the row holding that same
			// template object lights up. If either side is null, the light keeps its previous
			// state.
			if(missionTemplate != null && root.GetCurMissionTemplate() != null){
                objectLight.SetActive(false);
				if(missionTemplate == root.GetCurMissionTemplate()){
					objectLight.SetActive(true);
					
				}
			}
		}
		
		private void OnSelected(GameObject eventObj)
		{
			// Selects by ID, and OnShowMission looks the ID up again in the list.
			root.OnShowMission(missionTemplate.prototypeID);
		}
	}
	
	private Transform m_root;
	
	private GameObject  m_bossObject;
	private GameObject  m_dropObject;
	private GameObject	m_strongObject;
	
	private UILabel     m_missionTitleLabel;
	private UILabel     m_missionTextLabel;
	
	private UILabel     m_consumeTitleLabel;
	private UILabel     m_consumeAmountLabel;
	
	private UILabel     m_enemyTitleLabel;
	
	private UILabel     m_baseRewardTitleLabel;
	private UILabel     m_dropRewardTitleLabel;
	
	private UILabel		m_expLabel;
	private UILabel     m_goldLabel;
	
	private UILabel     m_goBtnLabel;
	private SUIImageButton m_btnFight;
	
	private SUIScrollView m_scrollView;
	
	private List<SUITooltipItemWidget> m_bossWidgetList  = new List<SUITooltipItemWidget>();
	private List<SUITooltipItemWidget> m_dropItemList    = new List<SUITooltipItemWidget>();
	
	/// <summary>
	/// Set by ShowWithMission. When it is null, UpdateData hides the detail panel and every row
	/// comes out empty.
	/// </summary>
	private List<MissionTable.Template> m_missionList;
	/// <summary>
	/// The current selection, shared by the detail panel, the row highlight and OnFight.
	/// </summary>
	private MissionTable.Template m_curMissionTemplate;
	
	/// <summary>
	/// The list must be set before ShowSelf, because showing runs UpdateData on it.
	/// </summary>
	public void ShowWithMission(List<MissionTable.Template> templateList)
	{
		m_missionList = templateList;
		ShowSelf();
	}
	
	public MissionTable.Template GetMissionTemplate(int index)
	{
		if(m_missionList == null){
			return null;
		}
		
		if(index < 0 || index >= m_missionList.Count){
			return null;
		}
		
		return m_missionList[index];
	}
	
	public MissionTable.Template GetCurMissionTemplate()
	{
		return m_curMissionTemplate;
	}
	
	protected override bool OnWinInit(GameObject parent)
	{
		if (!CreateByRes("UI/widgets/ui_dailymission/ui_daily_mission", parent)) {
			return false;
		}
		if (null == wgInstance) {
			Debug.LogError("not found widget prefab [/ui_daily_mission]");
			return false;
		}
		
		InitComponents();
		
		return true;
	}
	
	protected override void OnWinFinish()
	{
		m_scrollView.OnFinish();
	}
	
	protected override bool OnWinRefresh()
	{
		m_scrollView.OnRefresh();
		return true;
	}
	
	protected override void OnWinShowSelf()
	{
		// Data is drawn before the message handlers are registered. OnWinHideSelf removes the same
		// two handlers, so each show and hide pair registers them once.
		UpdateData();
		
		RegisterMsg(UIMsgEnum.MISSION_START_REPLY, OnMissionStartReply);
		RegisterMsg(UIMsgEnum.SYNC_MISSION, OnMissionSync);
		
		SUIGuide.GetInstance().ReadyToShow();
    }
	
	protected override void OnWinHideSelf()
	{
		UnregisterMsg(UIMsgEnum.MISSION_START_REPLY, OnMissionStartReply);
		UnregisterMsg(UIMsgEnum.SYNC_MISSION, OnMissionSync);
	}
	
	protected override void OnWinBaseShowEnd()
	{
		// The guide check waits until the show has finished, after UpdateData has filled and
		// scrolled the list.
		CheckGuide();
	}
	
	void InitComponents()
	{
		m_root = wgInstance.transform.FindChild("content_main/ui_content_missioninfo");
		
		m_bossObject	= m_root.FindChild("layer_enemy_general").gameObject;
		m_dropObject		= m_root.FindChild("layer_probable_reward").gameObject;
		
		m_missionTitleLabel  = m_root.FindChild("layer_desc/label_name").gameObject.GetComponent<UILabel>();
		m_missionTextLabel   = m_root.FindChild("layer_desc/label_desc").gameObject.GetComponent<UILabel>();
		
		m_strongObject = m_root.FindChild("layer_desc/layer_strong").gameObject;
		m_consumeTitleLabel  = m_strongObject.transform.FindChild("label_strong_title").gameObject.GetComponent<UILabel>();
		m_consumeAmountLabel = m_strongObject.transform.FindChild("label_strong_num").gameObject.GetComponent<UILabel>();
		
		m_enemyTitleLabel    = m_root.FindChild("layer_enemy_general/label_title").gameObject.GetComponent<UILabel>();
		
		m_baseRewardTitleLabel  = m_root.FindChild("layer_base_reward/label_title").gameObject.GetComponent<UILabel>();
		m_dropRewardTitleLabel  = m_root.FindChild("layer_probable_reward/label_title").gameObject.GetComponent<UILabel>();
		
		m_expLabel = m_root.FindChild("layer_base_reward/label_exp_num").gameObject.GetComponent<UILabel>();
		m_goldLabel = m_root.FindChild("layer_base_reward/label_coin_num").gameObject.GetComponent<UILabel>();
		
		m_goBtnLabel = m_root.FindChild("btn_fight/label").gameObject.GetComponent<UILabel>();
		m_btnFight   = m_root.FindChild("btn_fight").gameObject.GetComponent<SUIImageButton>();
		m_btnFight.onBtnClick = OnFight;
		
		// Six drop slots and six boss slots are bound by index. The drop loop in OnShowMission
		// counts to six, matching the size of this list.
		for(int i=0; i<6; ++i){
			GameObject go = m_root.FindChild(string.Format("layer_probable_reward/ui_reward_frame{0}", i)).gameObject;
			m_dropItemList.Add(new SUITooltipItemWidget(go));
			
			GameObject goBoss = m_bossObject.transform.FindChild(string.Format("ui_enemy_frame_{0}",i)).gameObject;
			m_bossWidgetList.Add(new SUITooltipItemWidget(goBoss));
		}
		
		UIScrollView scrollView = wgInstance.transform.FindChild("content_main/ui_content_missionitem/scroll_view").gameObject.GetComponent<UIScrollView>();
		UIGrid grid = wgInstance.transform.FindChild("content_main/ui_content_missionitem/scroll_view/grid").gameObject.GetComponent<UIGrid>();
		m_scrollView = new SUIScrollView(scrollView, grid);
		
		// Rows are created once, up to the pool size the scroll view reports rather than the
		// mission count; UpdateItemData hides the extras.
		int num = m_scrollView.GetItemCount();
		for(int i=0; i<num; ++i){
			MissionCell cell = new MissionCell(this, grid.gameObject, i);
			m_scrollView.AddItem(cell);
		}
		
		m_consumeTitleLabel.text = DataMngr.GetText("UITXT_MISSION_TILI_XIAO_HAO");
		m_enemyTitleLabel.text = DataMngr.GetText("UITXT_MISSION_ARMY_BOSS");
		m_baseRewardTitleLabel.text = DataMngr.GetText("UITXT_MISSION_YOU_HAVE");
		m_dropRewardTitleLabel.text = DataMngr.GetText("UITXT_MISSION_YOU_MAY_HAVE");
		m_goBtnLabel.text = DataMngr.GetText("UITXT_MISSION_CHUANG");
	}
	
	void UpdateData()
	{
		if(m_missionList == null){
			m_root.gameObject.SetActive(false);
			return;
		}
		m_root.gameObject.SetActive(true);
		
		int level = Game.GetInstance().home.logicMainChar.character.level;
		// Picks the last mission whose permitLevel the character meets, scanning from the end.
		// With permitLevels 1, 10 and 20 and level 15 it selects index 1; when none qualifies, it
		// stays at 0.
		int selectedIndex = 0;
		if(m_missionList.Count > 0){
			for(int i=m_missionList.Count-1; i>=0; --i){
				if(m_missionList[i].permitLevel <= level){
					selectedIndex = i;
					break;
				}
			}
			
			// An empty list skips this call and leaves the previous panel content and selection in
			// place, while the scroll below still runs with a count of 0.
			OnShowMission(m_missionList[selectedIndex].prototypeID);
		}
		
		m_scrollView.ShowToIndex(selectedIndex, m_missionList.Count);
	}
	
	void OnShowMission(int missionTemplateID)
	{
		// Linear search by prototypeID. If an ID appears more than once the last match wins, and
		// an unknown ID leaves the selection null and the panel unchanged.
		m_curMissionTemplate = null;
		for(int i=0; i<m_missionList.Count; ++i){
			if(m_missionList[i].prototypeID == missionTemplateID){
				m_curMissionTemplate = m_missionList[i];
			}
		}
		if(m_curMissionTemplate == null){
			return ;
		}
		
		// Table text stores line breaks as a backslash followed by n; these are turned into real
		// newlines here.
		m_missionTitleLabel.text  = m_curMissionTemplate.missionName.Replace("\\n", "\n");
		m_missionTextLabel.text   = m_curMissionTemplate.summary.Replace("\\n", "\n");
		m_consumeAmountLabel.text = m_curMissionTemplate.consumeStamina.ToString();
		m_expLabel.text = m_curMissionTemplate.rewardTotalExp.ToString();
		m_goldLabel.text = m_curMissionTemplate.rewardTotalMoney.ToString();
		
		// The stamina row is hidden for missions that cost nothing.
		m_strongObject.SetActive( m_curMissionTemplate.consumeStamina != 0);
		
		if (m_curMissionTemplate.bossTemplateList.Count > 0) {
			
			m_bossObject.SetActive(true);
			
			// Fills the boss slots in order and hides slots beyond the boss count by passing null,
			// which deactivates a tooltip widget.
			for (int i = 0; i < m_bossWidgetList.Count; ++i) {
				
				if (i < m_curMissionTemplate.bossTemplateList.Count) {
					m_bossWidgetList[i].ShowWithCommonTemplate(m_curMissionTemplate.bossTemplateList[i]);
				}
				else {
					m_bossWidgetList[i].ShowWithDropTemplate(null, 0);
				}
			}
		}
		else {
			m_bossObject.SetActive(false);
		}
		
		if (m_curMissionTemplate.dropClientList.Count > 0) {
			
			m_dropObject.SetActive(true);
			
			int i=0;
			// At most six drops are shown. With 8 entries only the first 6 appear; with 2 entries,
			// slots 2 to 5 are hidden.
			for(; i < m_curMissionTemplate.dropClientList.Count && i < 6; ++i){
				m_dropItemList[i].ShowWithDropTemplate( m_curMissionTemplate.dropClientList[i]  ,0);
			}
			for(; i < 6; ++i){
				m_dropItemList[i].ShowWithDropTemplate(null,0);
			}
		}
		else {
			m_dropObject.SetActive(false);
		}
	}
	
	void OnMissionStartReply(object eventParam, Subject subject)
	{
		// Handles the reply to the StartLevel request sent by OnFight: it drops the waiting
		// overlay, closes this window, then enters the level.
		SUIWaiting.GetInstance().HideSelf();
		HideSelf();
		
		// 直接进入战斗
		UILogic.GetInstance().EnterLevel();
	}
	
	void OnMissionSync(object eventParam, Subject subject)
	{
		// A sync redraws from the stored list, which resets the selection to the default that
		// UpdateData chooses.
		UpdateData();
	}
	
	void OnFight(GameObject go)
	{
		// The waiting overlay stays up until OnMissionStartReply hides it.
		SUIWaiting.GetInstance().ShowSelf();
		UILogic.GetInstance().StartLevel(m_curMissionTemplate.prototypeID);
	}
	
	void CheckGuide() 
	{
		// The difficulty guide shows only while its group is incomplete, the opening guide is open
		// and this step is not yet done; otherwise the guide is hidden. It points at the row with
		// index 1, so the pool must hold at least two rows.
		if (!(Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_DIALY_MISSION))
                && Game.GetInstance().home.logicMainChar.myGuide.IsGuideOpen("引导_试练开启") 
                && (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_介绍试练开启难度"))) {
			
			GameObject cellObj = (m_scrollView.GetItemWithIndex(1) as MissionCell).itemObject;
			SUIGuide.GetInstance().ShowWithDesUIDetial("引导_介绍试练开启难度", cellObj.transform.position, 500, 250, SUIGuide.GUIDE_TEXT_POS.TOP_RIGHT, 0);
		}
        else {
			SUIGuide.GetInstance().HideSelf();
		}
	}
}
