/*
 * Builds, once through the lazily created singleton, the character lists used by the manual
 * screens: entries of table type 0 whose flag string is "true", sorted by prototype ID and split
 * into one list per star count from 1 to 5. The combined list is then rebuilt from those groups,
 * five stars first, each group keeping ID order. The singleton also carries state the screens
 * share, such as the selected character (mNowChar), the left panels and their view objects, and
 * which left panel is showing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class SUIManualCharSort
{
	private List<CharTable.Template> mCharList;
	private List<CharTable.Template> mCharListAll;
	private List<CharTable.Template> mCharListFive;
	private List<CharTable.Template> mCharListFour;
	private List<CharTable.Template> mCharListThree;
	private List<CharTable.Template> mCharListTwo;
	private List<CharTable.Template> mCharListOne;

	public SUIManualCharSort ()
	{
		mNowChar = null;
		var dict = DataMngr.GetAllCharDict ();
		mCharListAll = new List<CharTable.Template> ();
		mCharListFive = new List<CharTable.Template> ();
		mCharListFour = new List<CharTable.Template> ();
		mCharListThree = new List<CharTable.Template> ();
		mCharListTwo = new List<CharTable.Template> ();
		mCharListOne = new List<CharTable.Template> ();
		foreach (var t in dict) {
			if (t.Value.charTableType == 0 && t.Value.charFlagStr == "true") {
				mCharListAll.Add (t.Value);
			}
		}
		// Counted before regrouping, so numChar includes filtered entries whose star lies outside
		// 1 to 5, which the rebuilt combined list leaves out.
		numChar = mCharListAll.Count;
		mCharListAll.Sort ((a, b) => {
			return a.prototypeID.CompareTo (b.prototypeID);
		});
		foreach (var t in mCharListAll) {
			if (t.star == 5) {
				mCharListFive.Add (t);
			}
			if (t.star == 4) {
				mCharListFour.Add (t);
			}
			if (t.star == 3) {
				mCharListThree.Add (t);
			}
			if (t.star == 2) {
				mCharListTwo.Add (t);
			}
			if (t.star == 1) {
				mCharListOne.Add (t);
			}
		}
		
		// Example: entries sorted by ID as 3★, 5★, 4★, 5★ come out as 5★, 5★, 4★, 3★.
		mCharListAll.Clear ();
		mCharListAll.AddRange (mCharListFive);
		mCharListAll.AddRange (mCharListFour);
		mCharListAll.AddRange (mCharListThree);
		mCharListAll.AddRange (mCharListTwo);
		mCharListAll.AddRange (mCharListOne);
	}

	private static SUIManualCharSort mInstance = null;
	public bool isCharacterAttr { get; set; }

	public GameObject contentCharacterAttr { get; set; }

	public SUIManualCharacterAttr uiContentAttr { get; set; }

	public GameObject contentCharacterChar { get; set; }

	public SUIManualCharacterChar uiContentChar { get; set; }

	public SUIManualCharacter uiSUIManualCharacter { get; set; }

	public CharTable.Template mNowChar { get; set; }

	public int numChar { get; set; }

	public static SUIManualCharSort GetInstance ()
	{
		if (mInstance == null) {
			mInstance = new SUIManualCharSort ();
		}
		return mInstance;
	}

	/// <summary>
	/// Index 0 gives the combined list and 1 to 5 the list with that star count; the stored lists
	/// themselves are returned, so a caller changing one changes it here. Any other index logs and
	/// returns whatever list was chosen last, or null if none was.
	/// </summary>
	public List<CharTable.Template> CharSort (int index)
	{
		switch (index) {
		case 0:
			mCharList = mCharListAll;
			break;
		case 1:
			mCharList = mCharListOne;
			break;
		case 2:
			mCharList = mCharListTwo;
			break;
		case 3:
			mCharList = mCharListThree;
			break;
		case 4:
			mCharList = mCharListFour;
			break;
		case 5:
			mCharList = mCharListFive;
			break;
		default:
			Debug.Log ("SUIManualCharSort error");
			break;
		}

		return mCharList;
	}

	public bool characterExist(int charID)
	{
		var myChar = Game.GetInstance ().home.logicMainChar;
		// True only when the main character's hero collection holds this ID.
		HashSet<int> characterCollection = myChar.myCollection.GetHeroCollection(); 
		if (characterCollection.Contains(charID)) {
			return true;
		} else {
			return false;
		}
	}

	//如果当前图鉴显示的角色是这个item的角色，就显示选中
	public bool spNowFrameSetActive (CharTable.Template thischar)
	{
		if (mNowChar == null) {
			return false;
		} else {
			if (mNowChar.prototypeID == thischar.prototypeID) {
				return true;
			} else {
				return false;
			}
		}
	}
}
