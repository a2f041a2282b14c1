/*
 * Shows the main character's VIP level, a progress bar of VIP experience toward the current
 * level's limit, and how much more is needed for the next level. The constructor activates the
 * given content object and caches its child widgets by name, so those children must exist. OnShow
 * and UpdateVIP read fresh values from the main character each time they run.
 */
using UnityEngine;

public class SUIRechargeAndVipTopContent
{
	private GameObject mContentObj;

	private UILabel labelNowVipLevel;
	private UILabel labelVipResult;

	private UILabel vipSliderLabel;
	private UIProgressBar vipSlider;

	public SUIRechargeAndVipTopContent(GameObject _contentObj)
	{
		mContentObj = _contentObj;
		mContentObj.SetActive(true);

		InitComponents();
	}

	public void OnFinish()
	{
		mContentObj = null;
	}

	public void OnShow()
	{
		UpdateVIP();
	}

	public void UpdateVIP()
	{
		LogicMainChar mainChar = Game.GetInstance().home.logicMainChar;

		labelNowVipLevel.text = string.Format("VIP{0}", mainChar.VIPLevel);

		// A limit of zero or less empties the bar and hides both the counter and the next-level
		// text, and it also keeps the division below from dividing by zero.
		if (mainChar.vipTemplate.expLimit <= 0)
		{
			vipSlider.value = 0;
			NGUITools.SetActive(vipSliderLabel.gameObject, false);
			NGUITools.SetActive(labelVipResult.gameObject, false);
		}
		else
		{
			// The float cast avoids integer division: 30 experience against a limit of 120 gives
			// 0.25.
			vipSlider.value = (float)mainChar.vipExp / mainChar.vipTemplate.expLimit;
			NGUITools.SetActive(vipSliderLabel.gameObject, true);
			NGUITools.SetActive(labelVipResult.gameObject, true);

			vipSliderLabel.text = string.Format("{0}/{1}", mainChar.vipExp, mainChar.vipTemplate.expLimit);

			// The next level is the template's VIPLv plus one, and the amount still needed is the
			// limit minus current experience.
			labelVipResult.text = string.Format(DataMngr.GetText("UITXT_VIP_SHENG_JI_XU_YAO"), mainChar.vipTemplate.expLimit - mainChar.vipExp, "VIP" + (mainChar.vipTemplate.VIPLv + 1));
		}
	}

	private void InitComponents()
	{
		Transform contentTransform = mContentObj.transform;

		labelNowVipLevel = contentTransform.FindChild("label_vip_level_value").gameObject.GetComponent<UILabel>();
		labelVipResult = contentTransform.FindChild("label_vip_level_detail").gameObject.GetComponent<UILabel>();

		vipSliderLabel = contentTransform.FindChild("label_score").gameObject.GetComponent<UILabel>();
		vipSlider = contentTransform.FindChild("slider_score").gameObject.GetComponent<UIProgressBar>();
	}
}
