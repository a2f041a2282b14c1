/*
 * Drives the character-creation panel. Choosing a sex through SelectCharacter enables the start
 * button and shows the name controls. A random name is built from the name tables unless the
 * player has typed one. The start button checks the name and sends it with the sex to
 * UILogic.CreateUser. mCurrSex and mSystemName, the last generated name, are shared by selection,
 * name generation and submission. While the panel is shown it listens for
 * CHARACTER_DATA_LOAD_REPLY and passes it on to stateLoadDataOverHandler.
 */
using System;
using UnityEngine;

class SUICreateMainChar : SUIWidget
{
	public SUIWidget.VoidDelegate stateLoadDataOverHandler;
    public SUIWidget.VoidDelegate cancelCharacterSelectHandler;

    private const int mMaxNameLength = 12;

    private SUIImageButton btnStart;
    private SUIImageButton btnName;
    private UIInput inputName;

    private GameObject goControls;

	/// <summary>
	/// int.MaxValue marks that no sex has been chosen yet; BackToInit restores it.
	/// </summary>
	private int mCurrSex = int.MaxValue;
    /// <summary>
    /// Last name produced by BuildUserName; comparing the input text against it tells whether the
    /// player has typed their own name.
    /// </summary>
    private string mSystemName = string.Empty;

	public SUICreateMainChar()
	{
	}

    public void SelectCharacter(int nSex)
    {
        // Re-selecting the current sex is a no-op, so the name is not regenerated and the controls
        // are left as they are.
        if (mCurrSex == nSex)
        {
            return;
        }

        mCurrSex = nSex;

        // A new name is generated only while the field still holds the last generated one, so a
        // name the player typed survives a change of sex.
        if (mSystemName == inputName.value)
        {
            BuildUserName();
        }
        
        btnStart.isEnabled = true;
        goControls.SetActive(true);
    }

    public void BackToInit()
    {
        mCurrSex = int.MaxValue;
        btnStart.isEnabled = false;
    }

	protected override void OnHideSelf()
	{
        UnregisterMsg(UIMsgEnum.CHARACTER_DATA_LOAD_REPLY, OnDataLoadOver);
	}

	protected override void OnShowSelf()
	{
        // Registered on show and removed in OnHideSelf, so the reply is forwarded only while the
        // panel is visible.
        RegisterMsg(UIMsgEnum.CHARACTER_DATA_LOAD_REPLY ,OnDataLoadOver);
	}

	protected override bool OnInit(GameObject parent)
	{
		if ( !CreateByRes("UI/widgets/ui_login/ui_create_mainchar" , parent) )
		{
			return false;
		}

		if ( null == wgInstance )
		{
			Debug.LogError("not found widget profeb [ui_create_mainchar]");
			return false;
		}

        DontDestroyOnLoad(wgInstance);

        InitComponents();
        MoveToCenter();
        InitAnchor();
        SUITools.SetLabelLocalization(wgInstance.transform);

        // The panel starts inactive until it is shown.
        NGUITools.SetActive(wgInstance,false);

		return true;
	}

	protected override void OnFinish()
	{
	}

	protected override bool OnRefresh()
	{
        if (null == wgInstance)
        {
            return true;
        }
        if (!NGUITools.GetActive(wgInstance))
        {
            return true;
        }
		return true;
	}

    private void InitComponents()
    {
        Transform trans = wgInstance.GetComponent<Transform>();

        goControls = trans.FindChild("content").gameObject;

        //开始游戏.
        btnStart = trans.FindChild("content/btn_star_game").gameObject.GetComponent<SUIImageButton>();
        btnStart.onBtnClick = OnStartGame;
        // Stays disabled until SelectCharacter records a sex.
        btnStart.isEnabled = false;

        //按钮 随机名字.
        btnName = trans.FindChild("content/layerName/button_random").gameObject.GetComponent<SUIImageButton>();
        btnName.setSoundIndex("ui/ui_base_roll");
        btnName.onBtnClick = OnBuildGame;

        //名字输入
        inputName = trans.FindChild("content/layerName/input").gameObject.GetComponent<UIInput>();
        EventDelegate.Add(inputName.onChange, OnNameChange);

        // The name controls stay hidden until the first SelectCharacter call.
        goControls.SetActive(false);
    }

    private void BuildUserName()
    {
        System.Random rand = new System.Random();

        int maxFirstName = DataMngr.GetUsernameTemplate().firstNameArray.Length;
        string sFirstName = DataMngr.GetFirstName(rand.Next(0, maxFirstName));

        // Given names come from the boy table when mCurrSex equals SEX_MALE and from the girl
        // table for any other value; Next's upper bound is exclusive, so indices stay within
        // 0..Length-1.
        int maxSecondName = mCurrSex == LogicDef.SEX_MALE ? DataMngr.GetUsernameTemplate().boyNameArray.Length : DataMngr.GetUsernameTemplate().girlNameArray.Length;
        string sSecondName = DataMngr.GetSecondName(rand.Next(0, maxSecondName), mCurrSex);

        // Next(0, 2) yields 0 or 1, so about half the names get a second given-name part appended.
        if (rand.Next(0, 2) > 0)
        {
            sSecondName += DataMngr.GetSecondName(rand.Next(0, maxSecondName), mCurrSex);
        }

        mSystemName = string.Format("{0}{1}", sFirstName, sSecondName);

        inputName.value = mSystemName;
    }

    private void OnNameChange()
    {
        // If assigning value raises onChange again, the second call finds the text already clamped
        // and returns at the check below, which keeps the handler from looping.
        string result = SUITools.GetClampedCharName(inputName.value, mMaxNameLength);

        if (result == inputName.value)
        {
            return;
        }
        
        inputName.value = result;
    }

    private void OnBuildGame(GameObject eventObj)
    {
        BuildUserName();
    }

    private void OnStartGame(GameObject eventObj)
    {
        // Spaces are removed only for this emptiness check; the name sent to CreateUser keeps
        // them.
        string userName = inputName.value.Replace(" ", string.Empty);

        if (userName.Length == 0)
        {
            SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_TIPS_NICKNAME_EMPTY"));
            return;
        }

        if (mMaxNameLength < SUITools.GetCharNameLength(inputName.value))
        {
            SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_TIPS_NICKNAME_TOO_LONG"));
            return;
        }

        // Tells CreateUser whether the name is the unedited generated one.
        bool isSystemName = inputName.value == mSystemName;

        // The waiting indicator goes up before the creation request is sent.
        SUIWaiting.GetInstance().ShowSelf();
        UILogic.GetInstance().CreateUser(inputName.value, mCurrSex, isSystemName);
    }

    private void OnDataLoadOver(object eventParam,Subject subject)
    {
        if (stateLoadDataOverHandler != null)
        {
           stateLoadDataOverHandler.Invoke();
        }
    }
}
