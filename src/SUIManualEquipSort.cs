/*
 * Builds the equipment lists for the manual once, through a lazily created singleton. The
 * constructor takes every template from DataMngr, orders them by equipValue from highest to
 * lowest, and splits them into weapons (part 0) and everything else. It then rebuilds the combined
 * list as the weapon block followed by the other block. CharSort hands out one of these cached
 * lists by tab index. The same instance also holds the selected equipment and the detail panel
 * references that the equipment window stores in it.
 */
using System;
using System.Collections.Generic;

internal class SUIManualEquipSort
{
    public static SUIManualEquipSort GetInstance()
    {
        if (SUIManualEquipSort.mInstance == null)
        {
            SUIManualEquipSort.mInstance = new SUIManualEquipSort();
        }
        return SUIManualEquipSort.mInstance;
    }

    public SUIManualEquipSort()
    {
        this.mNowEquip = null;
        Dictionary<int, EquipTable.Template> allEquipDict = DataMngr.GetAllEquipDict();
        this.mEquipListAll = new List<EquipTable.Template>();
        this.mWeaponList = new List<EquipTable.Template>();
        this.mArmorList = new List<EquipTable.Template>();
        foreach (KeyValuePair<int, EquipTable.Template> keyValuePair in allEquipDict)
        {
            this.mEquipListAll.Add(keyValuePair.Value);
        }
        // Counts every template from the dictionary, before any split.
        this.numEquip = this.mEquipListAll.Count;
        this.mEquipListAll.Sort((EquipTable.Template a, EquipTable.Template b) => a.prototypeID.CompareTo(b.prototypeID));
        // This second sort sets the final order, highest value first; for example, values 5, 9 and
        // 7 end up as 9, 7 and 5.
        this.mEquipListAll.Sort((EquipTable.Template a, EquipTable.Template b) => b.equipValue.CompareTo(a.equipValue));
        foreach (EquipTable.Template item in this.mEquipListAll)
        {
            // Only part 0 counts as a weapon; every other part value goes to the armor list.
            if (item.part == 0)
            {
                this.mWeaponList.Add(item);
            }
            else
            {
                this.mArmorList.Add(item);
            }
        }
        // After this rebuild, the combined list holds all weapons and then all armor, each block
        // still in value order.
        this.mEquipListAll.Clear();
        this.mEquipListAll.AddRange(this.mWeaponList);
        this.mEquipListAll.AddRange(this.mArmorList);
    }

    /// <summary>
    /// Returns the cached list itself, not a copy. An index outside 0 to 2 logs an error and
    /// returns the last list chosen, or null if no valid index has been passed yet.
    /// </summary>
    public List<EquipTable.Template> CharSort(int index)
    {
        switch (index)
        {
            case 0:
                this.mEquipList = this.mEquipListAll;
                break;
            case 1:
                this.mEquipList = this.mWeaponList;
                break;
            case 2:
                this.mEquipList = this.mArmorList;
                break;
            default:
                UnityEngine.Debug.Log("SUIManualEquipSort error");
                break;
        }
        return this.mEquipList;
    }

    private static SUIManualEquipSort mInstance = null;

    private List<EquipTable.Template> mEquipList;

    private List<EquipTable.Template> mEquipListAll;

    private List<EquipTable.Template> mWeaponList;

    private List<EquipTable.Template> mArmorList;

    public EquipTable.Template mNowEquip
    {
        get;
        set;
    }

    public bool isCharacterAttr
    {
        get;
        set;
    }

    public UnityEngine.GameObject contentCharacterAttr
    {
        get;
        set;
    }

    public UnityEngine.GameObject contentCharacterChar
    {
        get;
        set;
    }

    public int numEquip
    {
        get;
        set;
    }

    public SUIManualEquipmentDetial uiContentEquipmentAttr
    {
        get;
        set;
    }

    public UnityEngine.GameObject contentEquipmentAttr
    {
        get;
        set;
    }

    public bool characterExist(int charID)
    {
        // Checks the id against the equipment collection set of the main character.
        HashSet<int> equipCollection = Game.GetInstance().home.logicMainChar.myCollection.GetEquipCollection();
        return equipCollection.Contains(charID);
    }

    public bool spNowFrameSetActive(EquipTable.Template thisEquip)
    {
        // False when nothing is selected; otherwise true only if the prototype ids match.
        // thisEquip must be non-null once a selection exists.
        return this.mNowEquip != null && this.mNowEquip.prototypeID == thisEquip.prototypeID;
    }
}
