/*
 * Shows the end-of-battle result screen: a win or lose animation, then rewards, stars or arena
 * rank changes, then continue and replay buttons. OnShowSelf reads the results for the current
 * battle type and starts a render-texture effect. Each later stage starts from the finish callback
 * of the stage before it: effect end, stars, a scale-down tween, reward panels, then buttons.
 * Mission, piece, girl and babel wins show character frames and drops, and then wait for the
 * per-frame experience bars driven by OnRefresh. Losses in those modes show a random tip with four
 * shortcut buttons, and arena battles show score, honor and rank deltas.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Elvaro.Proto;

/// <summary>
/// Result widget built from a prefab in OnInit; its five result protos are read fresh each time it
/// is shown.
/// </summary>
internal class SUIBattleEnd : SUIWidget
{
	/// <summary>
	/// Sizes of charList and itemList; InitComponents looks up exactly this many ui_char_N and
	/// ui_item_N children, and OnRefresh indexes charList up to this count.
	/// </summary>
	const int maxCharCount = 6;
	const int maxItemCount = 6;
	/// <summary>
	/// The win or lose layer shrinks toward scaleEffectTo over scaleEffectTime, after
	/// scaleEffectWaitTime on a win or scaleEffectLoseWaitTime on a loss.
	/// </summary>
	const float scaleEffectTime = 0.2f;
	const float scaleEffectWaitTime = 0.7f;
	const float scaleEffectLoseWaitTime = 0.2f;

	/// <summary>
	/// Each star bounces in over starShowTime, and star i waits starShowWaitTime * i before
	/// starting.
	/// </summary>
	const float starShowTime = 0.3f;
	const float starShowWaitTime = 0.25f;
	/// <summary>
	/// A star tween starts at seven times full scale and settles to Vector3.one.
	/// </summary>
	const float starFrom = 7f;

	const float loseBtnShowTime = 0.1f;
	const float loseBtnShowWaitTime = 0.2f;
	/// <summary>
	/// Near-zero start scales give a pop-in from almost nothing.
	/// </summary>
	const float loseBtnFrom = 0.0001f;

	const float charShowTime = 0.1f;
	const float charShowWaitTime = 0.2f;
	const float charFrom = 0.001f;

	const float itemShowTime = 0.1f;
	const float itemShowWaitTime = 0.2f;
	const float itemFrom = 0.001f;

	const float showButtonTime = 0.3f;
	const float waitButtonTime = 0.2f;

	UISprite spBg;

	SUIImageButton btnScreen;	
	SUIImageButton btnContinue;
	SUIImageButton btnReplay;
	
	GameObject layerWin;
	GameObject layerStar;
	UITexture txWin;

	GameObject layerLose;
	UITexture txLose;

	GameObject layerLoseUp;
	UILabel labelLoseUp;
	List<GameObject> loseBtnList = new List<GameObject>();

	GameObject layerMissionReward;
	GameObject layerMoney;
	GameObject layerItem;
	UILabel labelMoney;

	List<MyFrame> charList = new List<MyFrame>();
	List<SUITooltipItemWidget> itemList = new List<SUITooltipItemWidget>();
	/// <summary>
	/// Set once the last drop item has appeared, or at once when there are no drops. While true,
	/// OnRefresh advances the experience bars and a screen tap skips them.
	/// </summary>
	bool isEnabelExpUp = false;

	GameObject layerArena;
	UILabel labelScore;
	UILabel labelHonor;
	UILabel labelRank;
	
	List<GameObject> starList = new List<GameObject>();

	/// <summary>
	/// Colour sets for the arena rank label: the _0 sets are the gradient top, the plain sets the
	/// gradient bottom and the _effect sets the outline colour, picked by whether the rank stayed,
	/// rose or fell.
	/// </summary>
	Color colorNormal_0 = new Color(165/255f, 236/255f, 260/255f);
	Color colorDown_0 = Color.white;
	Color colorRise_0 = new Color(255/255f, 197/255f, 12/255f);

	Color colorNormal = new Color(47/255f, 211/255f, 225/255f);
	Color colorDown = new Color(75/255f, 72/255f, 65/255f);
	Color colorRise = new Color(254/255f, 244/255f, 45/255f);

	Color colorNormal_effect = new Color(33/255f, 67/255f, 94/255f);
	Color colorDown_effect = new Color(60/255f, 54/255f, 54/255f);
	Color colorRise_effect = new Color(119/255f, 43/255f, 28/255f);
	
	public delegate void OnCloseFun();
	OnCloseFun mOnCloseFun;
	/// <summary>
	/// Result snapshots for each battle type; only the one matching battle.type is read by the
	/// branch code.
	/// </summary>
	MissionOver protoMission;
	ArenaFightReply protoArena;
	PieceFightResult protoPiece;
	GirlProtectResult protoGirl;
	BabelFightResult protoBabel;
	
	SUIRenderEffect mEffectWin;
	SUIRenderEffect mEffectLose;

	/// <summary>
	/// Both result layers shrink to 80% after their effect, and they return to the positions
	/// captured from the prefab in InitComponents.
	/// </summary>
	Vector3 scaleEffectTo = Vector3.one * 0.8f;
	Vector3 posEffectWin = Vector3.zero;
	Vector3 posEffectLose = Vector3.zero;
	
	/// <summary>
	/// Resting positions of the two buttons, derived from screen size in InitComponents; PlayButton
	/// slides the buttons in from 300 units outside these.
	/// </summary>
	Vector3 posBtnReplay = Vector3.zero;
	Vector3 posBtnContinue = Vector3.zero;

	public SUIBattleEnd() : base()
	{
		
	}
	
	/// <summary>
	/// Stores the callback run by every closing button, then shows the widget. The dialog-close
	/// delegate parameter is not stored.
	/// </summary>
	public void ShowWithCloseFun(OnCloseFun onClose_,SUIDialog.OnCloseDelegate onDlgClose_)
	{
		mOnCloseFun = onClose_;
		ShowSelf();
	}

	/// <summary>
	/// Loads the prefab, binds all children, centres the widget and localises its labels. The
	/// widget stays inactive until it is shown.
	/// </summary>
	protected override bool OnInit(GameObject parent)
	{
		if(!CreateByRes("UI/widgets/ui_battle/ui_battle_end",parent))
		{
			return false;
		}
		
		InitComponents();
		MoveToCenter();
		SUITools.SetLabelLocalization(wgInstance.transform);
		wgInstance.SetActive(false);
		
		return true;
	}
	
	/// <summary>
	/// Gives both render-texture effect units back to their manager and drops the cached lists.
	/// </summary>
	protected override void OnFinish()
	{
		if(mEffectWin != null)
		{
			SUIRenderTextureMngr.GetInstance().RemoveUnit(mEffectWin);
			mEffectWin = null;
		}

		if(mEffectLose != null)
		{
			SUIRenderTextureMngr.GetInstance().RemoveUnit(mEffectLose);
			mEffectLose = null;
		}

		loseBtnList.Clear();
		loseBtnList = null;

		starList.Clear();
		starList = null;

		charList.Clear();
		charList = null;

		itemList.Clear();
		itemList = null;

	}
	
	/// <summary>
	/// Runs every frame while visible. In the experience phase it steps all six frames, and when
	/// every one reports isExpEnd the button stage starts through PlayExpEnd.
	/// </summary>
	protected override bool OnRefresh()
	{
		if(isEnabelExpUp)
		{
			int endCount = 0;
			// Hidden or empty frames mark themselves ended on their first refresh, so fewer than
			// six characters still reach a count of six.
			for(int i=0 ; i<maxCharCount ; i++)
			{
				charList[i].OnRefresh();
				if(charList[i].isExpEnd)
				{
					endCount ++;
				}
			}
			
			if(endCount == maxCharCount)
			{
				PlayExpEnd();
			}
		}

		RebuildPanel();
		return true;
	}
	
	/// <summary>
	/// Snapshots the results from the main character's logic, hides every result layer and
	/// dispatches on battle type to play the win or lose effect. Types outside the five branches
	/// start no animation.
	/// </summary>
	protected override void OnShowSelf()
	{
		protoMission = Game.GetInstance().home.logicMainChar.missionOver;
		protoArena = Game.GetInstance().home.logicMainChar.myArena.fightReply;
		protoPiece = Game.GetInstance().home.logicMainChar.myPiece.getPieceResult();
		protoGirl = Game.GetInstance().home.logicMainChar.myGirl.GetFightResult();
		protoBabel = Game.GetInstance().home.logicMainChar.myBabel.GetFightResult();		

		layerWin.SetActive(false);
		layerLose.SetActive(false);
		layerArena.SetActive(false);
		layerMissionReward.SetActive(false);

		// Resetting this keeps OnRefresh and screen taps idle until the new run reaches the
		// experience stage.
		isEnabelExpUp = false;
		
		// Buttons stay hidden until PlayButton slides them in at the end of the sequence.
		btnContinue.gameObject.SetActive(false);
		btnReplay.gameObject.SetActive(false);
		if(Game.GetInstance().battle.type == BattleTypeEnum.P000)
		{
			InitMissionContent();
		}
		else if(Game.GetInstance().battle.type == BattleTypeEnum.ARENA)
		{
			InitArenaContent();
		}
		else if(Game.GetInstance().battle.type == BattleTypeEnum.PIECE)
		{
			InitPieceContent();
		}
		else if(Game.GetInstance().battle.type == BattleTypeEnum.GIRL)
		{
			InitGirlContent();
		}
		else if(Game.GetInstance().battle.type == BattleTypeEnum.BABEL)
		{
			InitBabelContent();
		}
	}
	
	/// <summary>
	/// Stops the effects, hides any open character tooltip and clears the close callback so a later
	/// show must supply a new one.
	/// </summary>
	protected override void OnHideSelf()
	{
		if(mEffectWin != null)
		{
			mEffectWin.Disable();
		}

		if(mEffectLose != null)
		{
			mEffectLose.Disable();
		}

		SUIDetailTips.GetInstance().HideSelf();

		mOnCloseFun = null;
		protoMission = null;
		protoArena = null;
		protoPiece = null;

	}

	/// <summary>
	/// Binds every named child under the prefab and wires the button handlers. It also builds the
	/// char and item wrappers and registers the two result effects. Each FindChild result is used
	/// directly.
	/// </summary>
	void InitComponents()
	{
		Transform tran = wgInstance.GetComponent<Transform>();

		spBg = tran.FindChild("sp_bg").gameObject.GetComponent<UISprite>();
		// The background, which doubles as the tap-to-skip button, covers the full screen plus one
		// unit on each side.
		spBg.width 	= (int)(SUIMngr.GetInstance().GetFullWidth() + 2);
		spBg.height = (int)(SUIMngr.GetInstance().GetFullHeight() + 2);
		btnScreen = tran.FindChild("sp_bg").gameObject.GetComponent<SUIImageButton>();
		btnScreen.setSoundIndex(null);
		btnScreen.onBtnClick = OnTouchScreen;

		btnContinue = tran.FindChild("btn_continue").gameObject.GetComponent<SUIImageButton>();
		btnContinue.onBtnClick = OnContinue;

		btnReplay = tran.FindChild("btn_replay").gameObject.GetComponent<SUIImageButton>();
		btnReplay.onBtnClick = OnReplay;

		// Offsets from the centre for the buttons: for example a full width of 1136 gives
		// distance_x of about 493, so replay sits at -493 and continue at +493 on x.
		float distance_x = SUIMngr.GetInstance().GetFullWidth() * 0.434f;
		float distance_y = SUIMngr.GetInstance().GetFullHeight() * 0.3973f;

		posBtnReplay = new Vector3(-distance_x, -distance_y, 0.0f);
		posBtnContinue = new Vector3(distance_x, -distance_y, 0.0f);

		layerWin =  tran.FindChild("layer_win").gameObject;
		// The layer's prefab position is saved because the play methods move it to the centre and
		// ScaleWin/ScaleLose tween it back here.
		posEffectWin = layerWin.transform.localPosition;
		txWin = (layerWin.transform.FindChild("tx_win").gameObject).GetComponent<UITexture>();

		layerStar = layerWin.transform.FindChild("layer_star").gameObject;
		// starList order sets the order in which stars appear; PlayStarAnimation shows the first N
		// of these three.
		starList.Add(layerStar.transform.FindChild("star_0/star").gameObject);
		starList.Add(layerStar.transform.FindChild("star_1/star").gameObject);
		starList.Add(layerStar.transform.FindChild("star_2/star").gameObject);
		
		layerLose = tran.FindChild("layer_lose").gameObject;
		posEffectLose = layerLose.transform.localPosition;
		txLose = (layerLose.transform.FindChild("tx_lose").gameObject).GetComponent<UITexture>();

		layerLoseUp = wgInstance.transform.FindChild("layer_loseUp").gameObject;
		labelLoseUp = layerLoseUp.transform.FindChild("label_loseUp").gameObject.GetComponent<UILabel>();
		
		GameObject loseObj;

		loseObj = layerLoseUp.transform.FindChild("layer_equipUp").gameObject;
		loseObj.transform.FindChild("btn_equipUp").GetComponent<SUIImageButton>().onBtnClick = OnEquipUp;
		loseBtnList.Add(loseObj);

		loseObj = layerLoseUp.transform.FindChild("layer_formationUp").gameObject;
		loseObj.transform.FindChild("btn_formationUp").GetComponent<SUIImageButton>().onBtnClick = OnFormationUp;
		loseBtnList.Add(loseObj);

		loseObj = layerLoseUp.transform.FindChild("layer_charListUp").gameObject;
		loseObj.transform.FindChild("btn_charListUp").GetComponent<SUIImageButton>().onBtnClick = OnCharListUp;
		loseBtnList.Add(loseObj);

		loseObj = layerLoseUp.transform.FindChild("layer_gachaUp").gameObject;
		loseObj.transform.FindChild("btn_gachaUp").GetComponent<SUIImageButton>().onBtnClick = OnGachaUp;
		loseBtnList.Add(loseObj);

		layerArena =	tran.FindChild("layer_arena").gameObject;
		labelScore = 	layerArena.transform.FindChild("label_score").gameObject.GetComponent<UILabel>();
		labelRank = 	layerArena.transform.FindChild("label_rank").gameObject.GetComponent<UILabel>();
		labelHonor = 	layerArena.transform.FindChild("label_honor").gameObject.GetComponent<UILabel>();

		layerMissionReward = tran.FindChild("layer_mission_reward").gameObject;
		layerMoney = 	layerMissionReward.transform.FindChild("layer_money").gameObject;
		labelMoney = 	layerMissionReward.transform.FindChild("layer_money/label_money_num").gameObject.GetComponent<UILabel>();

		// Each ui_char_N frame gets a MyFrame, which also registers its own level-up effect.
		for(int i=0;i<maxCharCount;i++)
		{
			string charFacedPath = string.Format("layer_char/ui_char_{0}",i);
			GameObject frame = layerMissionReward.transform.FindChild(charFacedPath).gameObject;
			MyFrame charMy = new MyFrame(frame);
			charList.Add(charMy);
		}

		layerItem = layerMissionReward.transform.FindChild("layer_item").gameObject;
		for(int i=0;i<maxItemCount;i++)
		{
			string itemFacedPath = string.Format("layer_item/ui_item_{0}",i);
			GameObject frame = layerMissionReward.transform.FindChild(itemFacedPath).gameObject;
			SUITooltipItemWidget temp = new SUITooltipItemWidget(frame);
			itemList.Add(temp);
		}

		// Callback index 1 of each effect calls the matching End method, which starts the next
		// stage once the effect has played.
		mEffectWin = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("zhan_dou_sheng_li_ui");
		mEffectWin.SetCallback(1,EffectWinEnd);

		mEffectLose = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("zhan_dou_shi_bai_ui");
		mEffectLose.SetCallback(1,EffectLoseEnd);

	}
	
	/// <summary>
	/// Counts a win only when a mission result exists and reports COMPLETE.
	/// </summary>
	bool IsMissionWin(){
		if(protoMission == null)
			return false;
		return (protoMission.result == MissionOver.ResultType.COMPLETE);
	}
	
	bool IsArenaWin(){
		if(protoArena == null)
			return false;
		// Winner index 0 counts as the player's side winning.
		return protoArena.replay.winner == 0;
	}

	void InitMissionContent()
	{
		if(!IsMissionWin())
		{
			EffectLosePlay();
		}
		else
		{
			EffectWinPlay();
		}
	}

	void InitPieceContent()
	{
		if(!protoPiece.bfresult)
		{
			EffectLosePlay();
		}
		else
		{
			EffectWinPlay();
		}
	}

	void InitGirlContent()
	{
		if(!protoGirl.bfresult)
		{
			EffectLosePlay();
		}
		else
		{
			EffectWinPlay();
		}
	}
		
	void InitBabelContent()
	{
		if(!protoBabel.result)
		{
			EffectLosePlay();
		}
		else
		{
			EffectWinPlay();
		}
	}
		
	void InitArenaContent()
	{
		if (IsArenaWin())
		{
			EffectWinPlay();
		}
		else
		{
			EffectLosePlay();
		}
	}
	
	/// <summary>
	/// Hides the reward, arena and tip panels left over from any earlier showing before a new
	/// result plays.
	/// </summary>
	void HideAllInfoLayer()
	{
		layerMissionReward.SetActive(false);
		layerArena.SetActive(false);
		layerLoseUp.SetActive(false);
	}

	/// <summary>
	/// Centres the win layer at full scale and hides all stars, then restarts the win effect and
	/// shows its render texture on txWin.
	/// </summary>
	void EffectWinPlay()
	{
		HideAllInfoLayer();

		layerWin.SetActive(true);
		
		// The layer starts at the centre and full size; ScaleWin later moves it back to
		// posEffectWin at 0.8 scale.
		layerWin.transform.localPosition = Vector3.zero;
		layerWin.transform.localScale = Vector3.one;

		layerStar.SetActive(false);

		for(int i=0;i<starList.Count;i++)
		{
			GameObject star = starList[i];
			star.SetActive(false);
		}

		// Stop before Play restarts the effect from its start when the widget is shown again.
		if(mEffectWin != null)
		{
			mEffectWin.Enable();
			mEffectWin.Stop();
			txWin.mainTexture = mEffectWin.texture;
			mEffectWin.Play();
		}

		SUISound.PlaySound("ui/ui_effect_win");
	}

	/// <summary>
	/// Same set-up as EffectWinPlay for the lose layer, with no sound here; the defeat music starts
	/// later in ScaleLose.
	/// </summary>
	void EffectLosePlay()
	{
		HideAllInfoLayer();
		layerLose.SetActive(true);

		layerLose.transform.localPosition = Vector3.zero;
		layerLose.transform.localScale = Vector3.one;

		layerLoseUp.SetActive(false);

		if(mEffectLose != null)
		{
			mEffectLose.Enable();
			mEffectLose.Stop();
			txLose.mainTexture = mEffectLose.texture;
			mEffectLose.Play();
		}
	}

	/// <summary>
	/// Runs when the win effect ends and plays the star count reported for the current battle type,
	/// with ScaleWin as the finish callback.
	/// </summary>
	void EffectWinEnd()
	{
		if(Game.GetInstance().battle.type == BattleTypeEnum.P000)
		{
			PlayStarAnimation(protoMission.missionReward.star,ScaleWin);
		}
		else if(Game.GetInstance().battle.type == BattleTypeEnum.ARENA)
		{
			PlayStarAnimation(protoArena.star,ScaleWin);
		}
		else if(Game.GetInstance().battle.type == BattleTypeEnum.PIECE)
		{
			PlayStarAnimation(protoPiece.star,ScaleWin);
		}
		else if(Game.GetInstance().battle.type == BattleTypeEnum.GIRL)
		{
			PlayStarAnimation(protoGirl.star,ScaleWin);
		}
		else if(Game.GetInstance().battle.type == BattleTypeEnum.BABEL)
		{
			PlayStarAnimation(protoBabel.star,ScaleWin);
		}
	}

	void EffectLoseEnd()
	{
		ScaleLose();
	}

	/// <summary>
	/// Plays the star sound, then after 0.7 s shrinks the win layer to 0.8 while tweening it back
	/// to its saved position. ScaleWinEnd runs when the scale tween finishes.
	/// </summary>
	void ScaleWin()
	{
		StarSoundPlay();

		UITweener tweener = TweenScale.Begin(layerWin,scaleEffectTime,scaleEffectTo);
		tweener.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_OUT);
		// Clearing drops handlers left from an earlier run of the same tweener component, so
		// ScaleWinEnd is not queued twice.
		tweener.onFinished.Clear();
		tweener.delay = scaleEffectWaitTime;
		EventDelegate.Add(tweener.onFinished, ScaleWinEnd, true);
		
		tweener = TweenPosition.Begin(layerWin,scaleEffectTime,posEffectWin);
		tweener.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);
		tweener.delay = scaleEffectWaitTime;
	}

	/// <summary>
	/// Same shrink-and-return as ScaleWin for the lose layer, with the shorter 0.2 s delay and the
	/// defeat music.
	/// </summary>
	void ScaleLose()
	{
		Game.GetInstance().battle.musicPlayer.Play("defeat", MusicPlayer.MusicPriority.resultMusic);

		UITweener tweener = TweenScale.Begin(layerLose,scaleEffectTime,scaleEffectTo);
		tweener.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_OUT);
		tweener.onFinished.Clear();
		tweener.delay = scaleEffectLoseWaitTime;
		EventDelegate.Add(tweener.onFinished, ScaleLoseEnd, true);
		
		tweener = TweenPosition.Begin(layerLose,scaleEffectTime,posEffectLose);
		tweener.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);
		tweener.delay = scaleEffectLoseWaitTime;
	}

	/// <summary>
	/// Chooses the reward panel for the battle type once the win layer has settled.
	/// </summary>
	void ScaleWinEnd()
	{
		if(Game.GetInstance().battle.type == BattleTypeEnum.P000)
		{
			PlayMissionReward();
		}
		else if(Game.GetInstance().battle.type == BattleTypeEnum.ARENA)
		{
			PlayArenaWin();
		}
		else if(Game.GetInstance().battle.type == BattleTypeEnum.PIECE)
		{
			PlayPieceReward();
		}
		else if(Game.GetInstance().battle.type == BattleTypeEnum.GIRL)
		{
			PlayGirlReward();
		}
		else if(Game.GetInstance().battle.type == BattleTypeEnum.BABEL)
		{
			PlayBabelReward();
		}		
	}

	/// <summary>
	/// Arena losses still show the rank panel; every other type shows the tip and shortcut buttons.
	/// </summary>
	void ScaleLoseEnd()
	{
		if(Game.GetInstance().battle.type == BattleTypeEnum.P000)
		{
			PlayLoseUp();
		}
		else if(Game.GetInstance().battle.type == BattleTypeEnum.ARENA)
		{
			PlayArenaLose();
		}
		else if(Game.GetInstance().battle.type == BattleTypeEnum.PIECE)
		{
			PlayLoseUp();
		}
		else if(Game.GetInstance().battle.type == BattleTypeEnum.GIRL)
		{
			PlayLoseUp();
		}
		else if(Game.GetInstance().battle.type == BattleTypeEnum.BABEL)
		{
			PlayLoseUp();
		}		
	}


	/// <summary>
	/// Shows one star and tweens it from seven times full scale down to 1 after waitTime_, then
	/// calls starFinish once.
	/// </summary>
	void StarAnimation(GameObject starObj,EventDelegate.Callback starFinish,float waitTime_)
	{	
		NGUITools.SetActive(starObj,true);
		
		Vector3 scale = Vector3.one;
		Vector3 from = Vector3.one * starFrom;

		// Zero scale keeps the star hidden during the tween's delay.
		starObj.transform.localScale = Vector3.zero;
		UITweener tweener = TweenScale.Begin(starObj,starShowTime,scale);
		((TweenScale)tweener).from = from;
		tweener.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);
		tweener.delay = waitTime_;
		tweener.onFinished.Clear();
		EventDelegate.Add(tweener.onFinished, starFinish, true);
	}

	void StarSoundPlay()
	{
		SUISound.PlaySound("ui/ui_base_star");
	}

	/// <summary>
	/// Animates the first stars entries of starList and hides the rest. Only the last shown star
	/// carries starFinish; earlier ones just play the star sound.
	/// </summary>
	void PlayStarAnimation(int stars,EventDelegate.Callback starFinish)
	{
		layerStar.SetActive(true);
		layerStar.transform.localScale = Vector3.one;
		for(int i=0;i<starList.Count;i++)
		{
			GameObject star = starList[i];

			if(i < stars)
			{
				// For example, with 3 stars the waits are 0.05 s (a zero delay becomes 0.25 *
				// 0.2), 0.25 s and 0.5 s.
				float waitTime = starShowWaitTime * i;
				if(waitTime == 0)
				{
					waitTime = starShowWaitTime * 0.2f;
				}

				if((stars-1) == i)
				{
					StarAnimation(star,starFinish,waitTime);
				}
				else
				{
					StarAnimation(star,StarSoundPlay,waitTime);
				}
			}
			else
			{
				// Stars beyond the earned count stay hidden.
				star.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Pops one shortcut button from near-zero to full scale after waitTime_ and calls playFinish
	/// once.
	/// </summary>
	void LoseBtnAnimation(GameObject objTemp,EventDelegate.Callback playFinish,float waitTime_)
	{
		Vector3 scale = Vector3.one;
		Vector3 from = Vector3.one * loseBtnFrom;
		objTemp.transform.localScale = from;
		TweenScale tweenScale = TweenScale.Begin(objTemp,loseBtnShowTime,scale);
		tweenScale.from = from;
		tweenScale.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);
		tweenScale.delay = waitTime_;
		tweenScale.onFinished.Clear();
		EventDelegate.Add(tweenScale.onFinished,playFinish,true);
	}

	void LoseBtnPopSound()
	{
		SUISound.PlaySound("ui/ui_base_click");
	}

	void LoseBtnShowEnd()
	{
		LoseBtnPopSound();
		PlayButton();
	}

	/// <summary>
	/// Shows a random failure tip and pops in the four shortcut buttons in turn; the last one's
	/// finish starts the button stage through LoseBtnShowEnd.
	/// </summary>
	void PlayLoseUp()
	{
		layerLoseUp.gameObject.SetActive(true);
		int nCount = 0;
		int nRandom = 0;
		string nKey;
		string str;
		// The number of tips comes from the text table. If it does not parse as an int, nCount
		// stays 0.
		int.TryParse(DataMngr.GetText("UITXT_FAILTIPS_COUNT"),out nCount);
		// The int overload of Random.Range excludes its upper bound, so a count of 3 picks tip 0,
		// 1 or 2.
		nRandom = UnityEngine.Random.Range(0,nCount);
		nKey = String.Format("UITXT_FAILTIPS_{0}",nRandom);
		str=DataMngr.GetText(nKey);
		labelLoseUp.text = str;
		
		for(int i=0;i<loseBtnList.Count;i++)
		{
			GameObject btnTemp = loseBtnList[i];
			
			// Waits run 0.05 s, 0.2 s, 0.4 s and 0.6 s for the four buttons; the first zero delay
			// is replaced by 0.05 s.
			float waitTime = loseBtnShowWaitTime * i;
			if(waitTime == 0)
			{
				waitTime = 0.05f;
			}
			
			if((loseBtnList.Count-1) == i)
			{
				LoseBtnAnimation(btnTemp,LoseBtnShowEnd,waitTime);
			}
			else
			{
				LoseBtnAnimation(btnTemp,LoseBtnPopSound,waitTime);
			}
		}
	}

	void ItemAnimation(GameObject objTemp,EventDelegate.Callback playFinish,float waitTime_)
	{
		Vector3 scale = Vector3.one;
		Vector3 from = new Vector3(itemFrom,itemFrom,itemFrom);
		objTemp.transform.localScale = from;
		TweenScale tweenScale = TweenScale.Begin(objTemp,itemShowTime,scale);
		tweenScale.from = from;
		tweenScale.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);
		tweenScale.delay = waitTime_;
		tweenScale.onFinished.Clear();
		EventDelegate.Add(tweenScale.onFinished,playFinish,true);
	}

	void ItemPopSound()
	{
		SUISound.PlaySound("ui/ui_base_click");
	}

	void ItemShowEnd()
	{
		ItemPopSound();
		isEnabelExpUp = true;
	}

	/// <summary>
	/// Shows mission drops in the item slots one after another. Only P000 battles supply a drop
	/// list; other types skip to the experience stage.
	/// </summary>
	void PlayItemShow()
	{
		List<DropsInfo> list = null;

		if(Game.GetInstance().battle.type == BattleTypeEnum.PIECE)
		{
		}
		else if(Game.GetInstance().battle.type == BattleTypeEnum.GIRL)
		{
		}
		else if(Game.GetInstance().battle.type == BattleTypeEnum.BABEL)
		{
		}
		else if(Game.GetInstance().battle.type == BattleTypeEnum.P000)
		{
			list = protoMission.missionReward.dropsList;
		}

		// With no drops there is nothing to wait for, so the experience bars are enabled at once.
		if(list != null && 0 < list.Count)
		{
			int itemCount = list.Count;

			// Drops beyond the six slots are not shown, and a warning is logged.
			if(itemCount > itemList.Count)
			{
				itemCount = itemList.Count;
				Debug.LogWarning("dropitem more than itemlist count");
			}

			layerItem.SetActive(true);
			for(int i=0;i<itemList.Count;i++)
			{
				SUITooltipItemWidget item = itemList[i];

				// Unused slots are cleared and hidden so an earlier result's items do not remain.
				if(itemCount <= i)
				{
					item.ShowWithDropTemplate(null,0);
					item.widgetObj.SetActive(false);
				}
				else
				{
					DropsInfo dropInfoTmp = list[i];
					DropsObjectTable.Template drop = DataMngr.GetDropsObjectTemplate(dropInfoTmp.prototypeID);
					item.ShowWithDropTemplate(drop,dropInfoTmp.dropsNum);
					item.widgetObj.SetActive(true);

					float waitTime = itemShowWaitTime * i;
					if(waitTime == 0)
					{
						waitTime = itemShowWaitTime*0.2f;
					}

					if((itemCount-1) == i)
					{
						// The last visible item ends with ItemShowEnd, which turns on the
						// experience phase; earlier ones only play a click sound.
						CharAnimation(item.widgetObj,ItemShowEnd,waitTime);
					}
					else
					{
						CharAnimation(item.widgetObj,ItemPopSound,waitTime);
					}
				}
			}
		}
		else
		{
			isEnabelExpUp = true;
		}
	}

	void CharAnimation(GameObject objTemp,EventDelegate.Callback playFinish,float waitTime_)
	{
		Vector3 scale = Vector3.one;
		Vector3 from = new Vector3(charFrom,charFrom,charFrom);
		objTemp.transform.localScale = from;
		TweenScale tweenScale = TweenScale.Begin(objTemp,charShowTime,scale);
		tweenScale.from = from;
		tweenScale.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);
		tweenScale.delay = waitTime_;
		tweenScale.onFinished.Clear();
		EventDelegate.Add(tweenScale.onFinished,playFinish,true);
	}

	void CharPopSound()
	{
		SUISound.PlaySound("ui/ui_base_click");
	}

	void CharShowEnd()
	{
		CharPopSound();
		PlayItemShow();
	}

	/// <summary>
	/// Fills the six character frames from the formation, passing the experience reward for this
	/// battle type, and pops in the used frames one by one. The last formation member's finish
	/// chains to PlayItemShow.
	/// </summary>
	void PlayCharShow()
	{
		layerItem.SetActive(false);
		int expReward = 0;
		
		if(Game.GetInstance().battle.type == BattleTypeEnum.PIECE)
		{
			expReward = protoPiece.exp;
		}
		else if(Game.GetInstance().battle.type == BattleTypeEnum.GIRL)
		{
			expReward = protoGirl.exp;
		}
		else if(Game.GetInstance().battle.type == BattleTypeEnum.BABEL)
		{
			expReward = 0;
		}
		else if(Game.GetInstance().battle.type == BattleTypeEnum.P000)
		{
			expReward = protoMission.missionReward.exp;
		}

		for(int i=0;i<charList.Count;i++)
		{
			GameObject charFrame = charList[i].GetFrameObject();

			// Slots past the formation size receive a null character, which hides them and marks
			// them ended.
			if(i >= Game.GetInstance().home.logicMainChar.formationCharList.Count)
			{
				charList[i].SetInfo(null,0,0,0);
			}
			else
			{
				FormationChar theCharDataTemp = Game.GetInstance().home.logicMainChar.formationCharList[i];
				LogicChar theCharTemp = theCharDataTemp.character;
				// Each slot reads the level and experience stored at the same index in
				// levInfoList, which MyFrame uses as the bar's start.
				CharLevInfo.LevInfo levInfo = CharLevInfo.GetInstance().levInfoList[i];
				charList[i].SetInfo(theCharTemp, levInfo.level,levInfo.exp,expReward);
				
				float waitTime = charShowWaitTime * i;
				if(waitTime == 0)
				{
					waitTime = charShowWaitTime*0.2f;
				}
				
				// Only the last formation member's frame triggers CharShowEnd.
				if((Game.GetInstance().home.logicMainChar.formationCharList.Count -1) == i)
				{
					CharAnimation(charFrame,CharShowEnd,waitTime);
				}
				else
				{
					CharAnimation(charFrame,CharPopSound,waitTime);
				}
			}
		}
	}

	void PlayMissionReward()
	{
		layerMissionReward.SetActive(true);

		layerMoney.SetActive(true);
		labelMoney.text = String.Format("+{0}", protoMission.missionReward.money);

		PlayCharShow();
	}
	void PlayPieceReward()
	{
		layerMissionReward.SetActive(true);
		layerMoney.SetActive(false);

		PlayCharShow();
	}

	void PlayGirlReward()
	{
		layerMissionReward.SetActive(true);
		layerMoney.SetActive(false);
		
		PlayCharShow();
	}
	
	void PlayBabelReward()
	{
		layerMissionReward.SetActive(true);
		layerMoney.SetActive(false);
		
		PlayCharShow();
	}

	/// <summary>
	/// Fills the arena panel with score, honor and rank change and colours the rank label by
	/// direction, then starts the buttons. A rank of -1 counts as the ranklist capacity.
	/// </summary>
	void PlayArenaReward()
	{
		int ranklistCapacity = Game.GetInstance().home.logicMainChar.myParams.arenaRanklistCapacity;
		layerArena.SetActive(true);

		int newScore = protoArena.score;
		// For example, with capacity 1000 an old rank of -1 and a new rank of 950 give a delta of
		// 50, shown as a rise.
		int newRank = protoArena.newRank == -1 ? ranklistCapacity : protoArena.newRank;
		int oldRank = protoArena.oldRank == -1 ? ranklistCapacity : protoArena.oldRank;
		int newHonor = protoArena.honor;

		// Negative scores already carry their minus sign, so only non-negative ones get a leading
		// plus.
		labelScore.text = String.Format(newScore >= 0 ? "+{0}" : "{0}", newScore);
		labelHonor.text = string.Format("+{0}",newHonor);

		// A positive delta means a smaller rank number, shown with the rise text and colours; a
		// negative delta shows its absolute value with the drop text.
		int deltaRank = oldRank - newRank;
		if(deltaRank == 0)
		{
			labelRank.text = DataMngr.GetText("UITXT_ARENA_RANK_NO_CHANGES_TIP");
			labelRank.gradientBottom = colorNormal;
			labelRank.gradientTop = colorNormal_0;
			labelRank.effectColor = colorNormal_effect;
		}
		else if(0 < deltaRank)
		{
			labelRank.text = String.Format(DataMngr.GetText("UITXT_ARENA_RANK_RISEN_TIP"), deltaRank);
			labelRank.gradientBottom = colorRise;
			labelRank.gradientTop = colorRise_0;
			labelRank.effectColor = colorRise_effect;
		}
		else
		{
			labelRank.text = String.Format(DataMngr.GetText("UITXT_ARENA_RANK_DROP_TIP"), -deltaRank);
			labelRank.gradientBottom = colorDown;
			labelRank.gradientTop = colorDown_0;
			labelRank.effectColor = colorDown_effect;
		}

		PlayButton();
	}

	void PlayArenaWin()
	{
		StarSoundPlay();
		PlayArenaReward();
	}
	
	void PlayArenaLose()
	{
		PlayArenaReward();
	}

	/// <summary>
	/// Slides the buttons in, with both disabled until the continue tween finishes and PlayEnd
	/// enables them. Replay appears only after guide group 1 is complete and never for P000
	/// battles.
	/// </summary>
	void PlayButton()
	{
		TweenPosition tweener = null;

		if((Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete (1)) &&
		    Game.GetInstance().battle.type != BattleTypeEnum.P000)
		{
			btnReplay.isEnabled = (false);
			btnReplay.gameObject.SetActive (true);
			btnReplay.gameObject.transform.localPosition = new Vector3(posBtnReplay.x - 300.0f,posBtnReplay.y,posBtnReplay.z);
			tweener = TweenPosition.Begin(btnReplay.gameObject,showButtonTime,posBtnReplay);
			tweener.from = btnReplay.gameObject.transform.localPosition;
			tweener.to = posBtnReplay;
			tweener.method = UITweener.Method.BounceIn;
		}

		btnContinue.gameObject.SetActive(true);
		btnContinue.isEnabled = (false);
		// Continue enters from 300 units to the right, after a 0.2 s delay, while replay enters
		// from 300 units to the left.
		btnContinue.gameObject.transform.localPosition = new Vector3(posBtnContinue.x + 300.0f,posBtnContinue.y,posBtnContinue.z);
		tweener = TweenPosition.Begin(btnContinue.gameObject,showButtonTime,posBtnContinue);
		tweener.from = btnContinue.gameObject.transform.localPosition;
		tweener.to = posBtnContinue;
		tweener.method = UITweener.Method.BounceIn;
		tweener.delay = waitButtonTime;
		// Added as one-shot so PlayEnd runs once per slide-in.
		EventDelegate.Add(tweener.onFinished,this.PlayEnd, true);
	}
	
	/// <summary>
	/// Resets mCurrRebuidCount, enables both buttons and may show the continue-button guide.
	/// </summary>
	void PlayEnd()
	{
		mCurrRebuidCount = 0;
		btnReplay.isEnabled = (true);
		btnContinue.isEnabled = (true);
		CheckGuide();
	}

	/// <summary>
	/// Leaves the experience phase so OnRefresh and screen taps stop driving the bars, then starts
	/// the buttons.
	/// </summary>
	void PlayExpEnd()
	{
		isEnabelExpUp = false;
		PlayButton();
	}

	/// <summary>
	/// A tap during the experience phase snaps every frame to its final bar, level and level-up
	/// effect and moves on at once; taps at other times do nothing.
	/// </summary>
	void OnTouchScreen(GameObject o)
	{
		if(!isEnabelExpUp)
		{
			return;
		}

		for(int i=0;i<maxCharCount;i++)
		{
			charList[i].Reset();
		}
		
		PlayExpEnd();
	}

	/// <summary>
	/// Sets isShowRepaly for the owner before running the close callback and hiding.
	/// </summary>
	void OnReplay(GameObject o)
	{
		Game.GetInstance().home.isShowRepaly = true;
		if(mOnCloseFun != null)
			mOnCloseFun.Invoke();
		HideSelf();
	}

	void OnContinue(GameObject o)
	{
		Game.GetInstance().home.isShowRepaly = false;
		if(mOnCloseFun != null)
			mOnCloseFun.Invoke();
		HideSelf();
	}
	
	/// <summary>
	/// The four shortcut handlers differ only in the window stored in uiLoseBackWin before the
	/// close callback runs.
	/// </summary>
	void OnEquipUp(GameObject o)
	{
		Game.GetInstance().home.isShowRepaly = false;
		Game.GetInstance().home.uiLoseBackWin = Game.GetInstance().uiEquipment;

		if(mOnCloseFun != null)
			mOnCloseFun.Invoke();
		HideSelf();
	}

	void OnFormationUp(GameObject o)
	{
		Game.GetInstance().home.isShowRepaly = false;
		Game.GetInstance().home.uiLoseBackWin = Game.GetInstance().uiSetFormationWin;
	
		if(mOnCloseFun != null)
			mOnCloseFun.Invoke();
		HideSelf();
	}

	void OnCharListUp(GameObject o)
	{
		Game.GetInstance().home.isShowRepaly = false;
		Game.GetInstance().home.uiLoseBackWin = Game.GetInstance().uiCharacterList;

		if(mOnCloseFun != null)
			mOnCloseFun.Invoke();
		HideSelf();
	}

	void OnGachaUp(GameObject o)
	{
		Game.GetInstance().home.isShowRepaly = false;
		Game.GetInstance().home.uiLoseBackWin = Game.GetInstance().uiGacha;

		if(mOnCloseFun != null)
			mOnCloseFun.Invoke();
		HideSelf();
	}

	/// <summary>
	/// Shows the continue-button guide step only while the fresh-player guide group is incomplete
	/// and that step has not been done yet.
	/// </summary>
	void CheckGuide()
	{
		if (Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_FRESH))
		{
			return;
		}
		
		if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_战斗胜利点继续"))
		{
			SUIGuide.GetInstance().ShowWithTouchUI("引导_战斗胜利点继续",btnContinue.gameObject,SUIGuide.GUIDE_TEXT_POS.BOTTOM_LEFT);
			return;
		}
	}
	
	/// <summary>
	/// Wraps one character frame. It shows portrait, level and gained experience, animates the bar
	/// from the old to the new value through level-ups, and shows detail tips on press.
	/// </summary>
	class MyFrame
	{
		/// <summary>
		/// Bar step per OnRefresh call: starting at 0.25 the bar reaches 1.0 after 30 calls.
		/// </summary>
		const float mBarAdd = 0.025f;
		const float mLevelUpShowTime = 0.2f;
		
		GameObject MyFrameObj;
		
		UISprite spIcon;
		UISprite spIconFrame;

		UILabel labelLevelUp;
		UILabel labelExp;
		UILabel labelLevel;
		UITexture txUp;
		UIProgressBar barExp;

		LogicChar mCharacter;

		float mRightExpBarValue;
		
		/// <summary>
		/// Level currently shown while the bar animates; it climbs from the old level to the
		/// character's current level.
		/// </summary>
		int mLevelTemp = 1;

		/// <summary>
		/// Read by SUIBattleEnd.OnRefresh; true once this frame has finished or has nothing to
		/// animate.
		/// </summary>
		public bool isExpEnd = false;

		SUIRenderEffect mEffectObject;
		
		public MyFrame(GameObject frameObj_)
		{
			MyFrameObj = frameObj_;

			Transform tran = MyFrameObj.transform;

			spIcon = tran.FindChild("sp_icon").gameObject.GetComponent<UISprite>();
			spIconFrame = tran.FindChild("sp_frame").gameObject.GetComponent<UISprite>();
			UIEventListener lisenter = spIconFrame.gameObject.GetComponent<UIEventListener>();
			lisenter.onPress = OnPressChar;

			labelLevelUp = tran.FindChild("label_level_up").gameObject.GetComponent<UILabel>();
			labelExp = tran.FindChild("label_exp").gameObject.GetComponent<UILabel>();
			labelLevel = tran.FindChild("label_level").gameObject.GetComponent<UILabel>();
			barExp = tran.FindChild("bar_exp").gameObject.GetComponent<UIProgressBar>();
			txUp = tran.FindChild("txUp").gameObject.GetComponent<UITexture>();

			// Each frame registers its own effect unit, released only in Finish.
			mEffectObject = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("zhuang_bei_qiang_hua_ui");
			mEffectObject.SetCallback(1,EffectUpEnd);
		}

		public GameObject GetFrameObject()
		{
			return MyFrameObj;
		}

		public void Finish()
		{
			UnityEngine.Object.Destroy(MyFrameObj);
			if(mEffectObject != null)
			{
				SUIRenderTextureMngr.GetInstance().RemoveUnit(mEffectObject);
				mEffectObject = null;
			}
		}
		
		/// <summary>
		/// Advances the bar by one step. It stops at the current level's target value, and each
		/// time the bar fills it wraps to 0, raises the shown level and plays the level-up effect.
		/// </summary>
		public void OnRefresh()
		{
			if(isExpEnd)
			{
				return;
			}
			
			// Hidden or empty frames end at once so they do not block the all-ended check.
			if (!MyFrameObj.activeSelf || mCharacter == null)
			{
				isExpEnd = true;
				return;
			}

			barExp.value += mBarAdd;
			
			// A shown level above the real one (for example when levInfo's level is higher) snaps
			// straight to the final state.
			if(mLevelTemp > mCharacter.level)
			{
				labelLevel.text = mCharacter.level.ToString();
				barExp.value = mRightExpBarValue;
				isExpEnd = true;
				return;
			}

			// On the final level the animation stops once the bar reaches the target ratio, and
			// the bar is set exactly to it.
			if(mLevelTemp == mCharacter.level && barExp.value >= mRightExpBarValue)
			{
				labelLevel.text = mCharacter.level.ToString();
				barExp.value = mRightExpBarValue;

				isExpEnd = true;
				return;
			}

			// For example, old level 4 at 0.9 with a current level of 5 at 0.3: the bar fills,
			// wraps to 0 showing 5, then climbs to 0.3 and stops.
			if(1.0f <= barExp.value)
			{
				mLevelTemp ++;
				labelLevel.text = mLevelTemp.ToString();
				barExp.value = 0;

				PlayLevelUp();
			}
		}
		
		/// <summary>
		/// Marks the frame ended, hides it and stops any level-up effect.
		/// </summary>
		public void OnHide()
		{
			isExpEnd = true;
			MyFrameObj.SetActive(false);
			
			EffectUpEnd();
		}
		
		/// <summary>
		/// Prepares the animation: the start bar is old experience over the requirement for the old
		/// level, and the target is current experience over the requirement for the current level,
		/// capped at 1.
		/// </summary>
		public void SetInfo(LogicChar character_,int levelOld_, int expOld_, int expReward)
		{
			isExpEnd = false;
			if(character_ == null)
			{
				mCharacter = null;
				OnHide();
				return;
			}
			
			MyFrameObj.SetActive(true);
			
			mLevelTemp = levelOld_;
			labelLevel.text = mLevelTemp.ToString();
			labelExp.text = string.Format("+{0}",expReward);
			
			labelLevelUp.gameObject.SetActive(false);
			txUp.gameObject.SetActive(false);

			// For example, 30 experience at a level needing 120 starts the bar at 0.25.
			barExp.value = (float)expOld_ / (float)(DataMngr.GetExpByLevel(character_.charTemplate.expType, levelOld_));
			
			mRightExpBarValue = (float)character_.exp / (float)(DataMngr.GetExpByLevel(character_.charTemplate.expType, character_.level));
			if(1.0f < mRightExpBarValue)
			{
				mRightExpBarValue = 1.0f;
			}
			
			mCharacter = character_;
			
			SUITools.SetCharFrame(spIconFrame,mCharacter.charTemplate,false);

			spIcon.spriteName = mCharacter.charTemplate.headID;
			
		}
		
		/// <summary>
		/// Jumps straight to the final state and plays the level-up effect if any levels had not
		/// yet been shown. It does nothing once ended.
		/// </summary>
		public void Reset()
		{
			if(isExpEnd)
			{
				return;
			}
			
			barExp.value = mRightExpBarValue;
			labelLevel.text = mCharacter.level.ToString();
			
			if(mLevelTemp < mCharacter.level)
			{
				PlayLevelUp();
			}
			
			isExpEnd = true;
		}
		
		/// <summary>
		/// Pops the level-up label from near-zero scale and restarts the upgrade effect on txUp.
		/// The effect's callback hides it again through EffectUpEnd.
		/// </summary>
		void PlayLevelUp()
		{
			labelLevelUp.gameObject.SetActive(true);
			
			labelLevelUp.gameObject.transform.localScale = Vector3.one * loseBtnFrom;
			UITweener tweener = TweenScale.Begin(labelLevelUp.gameObject,mLevelUpShowTime,Vector3.one);
			tweener.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);

			if(mEffectObject != null)
			{
				mEffectObject.Enable();
				mEffectObject.Stop();
				txUp.gameObject.SetActive(true);
				txUp.mainTexture = mEffectObject.texture;
				mEffectObject.Play();
			}
		}

		void EffectUpEnd()
		{
			txUp.gameObject.SetActive(false);
			if(mEffectObject != null)
			{
				mEffectObject.Disable();
			}
		}
		
		/// <summary>
		/// A press shows the character tip beside the frame, and a release hides it.
		/// </summary>
		void OnPressChar(GameObject obj, bool isPress)
		{
			if (isPress && mCharacter != null)
			{
				UIWidget w = obj.GetComponent<UIWidget>();
				// The tip anchor sits 10 units past the widget's top-right corner, using half its
				// width and height.
				float x = obj.transform.localPosition.x + w.width/2 + 10;
				float y = obj.transform.localPosition.y + w.height/2+10;
				Vector3 pos = new Vector3(x, y, obj.transform.localPosition.z);
				SUIDetailTips.GetInstance().ShowCharDetailTips(obj, pos, mCharacter.charTemplate, mCharacter.level, DetailTipsTweenType.BottomLeft);
			} else
			{
				SUIDetailTips.GetInstance().HideSelf();
			}
		}
	}
}
