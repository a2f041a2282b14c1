/*
 * Static helpers that style NGUI widgets and format text for display. Every method acts directly
 * on the widgets or values passed in, and nothing is kept between calls. Several presets repeat
 * the same RGBA values, written as 0–255 channels divided by 255f. Changing one look may therefore
 * need matching changes elsewhere, such as the selected-tab colours in SUIActivity and the VIP
 * label.
 */
using UnityEngine;

internal class SUITools
{
    /// <summary>
    /// Applies one preset per SUI_LABEL_TYPE by setting the gradient, effect style and colours, and
    /// a type without a branch leaves the label untouched. Each preset sets only the fields it
    /// lists, so NORMAL, for example, keeps the previous effectColor, although its effect style of
    /// None does not draw it.
    /// </summary>
    public static void SetLabelType(SUI_LABEL_TYPE type_, UILabel labelTarget_)
    {
        if( SUI_LABEL_TYPE.NAME == type_ )
        {
            labelTarget_.applyGradient = false;
            labelTarget_.color = Color.white;
            labelTarget_.effectStyle = UILabel.Effect.Outline;
            labelTarget_.effectColor = new Color(33/255f, 67/255f, 94/255f, 255/255f);
        }
        else if( SUI_LABEL_TYPE.NORMAL == type_ )
        {
            labelTarget_.applyGradient = false;
            labelTarget_.effectStyle = UILabel.Effect.None;
            labelTarget_.color = new Color(33/255f, 67/255f, 94/255f, 255/255f);
        }
        else if( SUI_LABEL_TYPE.NORMAL_2 == type_ )
        {
            labelTarget_.applyGradient = false;
            labelTarget_.effectStyle = UILabel.Effect.None;
            labelTarget_.color = new Color(14/255f, 93/255f, 159/255f, 255/255f );
        }
        else if( SUI_LABEL_TYPE.NAME_AND_TITLE == type_ )
        {
            labelTarget_.applyGradient = false;
            labelTarget_.effectStyle = UILabel.Effect.Outline;
            labelTarget_.effectColor = new Color(33/255f, 67/255f, 94/255f, 255/255f);
            labelTarget_.color = new Color(255/255f, 213/255f, 104/255f, 255/255f);
        }
        else if( SUI_LABEL_TYPE.GREEN == type_ )
        {
            labelTarget_.applyGradient = false;
            labelTarget_.effectStyle = UILabel.Effect.Outline;
            labelTarget_.effectColor = new Color( 8/255f, 68/255f, 67/255f, 255/255f );
            labelTarget_.color = new Color(  55/255f, 234/255f, 85/255f, 255/255f );
        }
        else if( SUI_LABEL_TYPE.DISABLE == type_ )
        {
            labelTarget_.applyGradient = false;
            labelTarget_.effectStyle = UILabel.Effect.None;
            labelTarget_.color = new Color( 76/255f, 83/255f ,86/255f ,255/255f);
        }
        else if (SUI_LABEL_TYPE.GOLD == type_)
        {
            // GOLD is the only preset that turns the gradient on. Its values match the
            // selected-tab look in SUIActivity and the style set by SetVipLevel.
            labelTarget_.applyGradient = true;
            labelTarget_.effectStyle = UILabel.Effect.Outline;
            labelTarget_.effectColor = new Color(119 / 255f, 43 / 255f, 28 / 255f, 255 / 255f);
            labelTarget_.gradientTop = new Color(254 / 255f, 244 / 255f, 45 / 255f, 255 / 255f);
            labelTarget_.gradientBottom = new Color(255 / 255f, 197 / 255f, 12 / 255f, 255 / 255f);
            labelTarget_.color = Color.white;
        }      
    }
  
    /// <summary>
    /// Starts from a default curve that rises to 1.1 at time 0.75 and settles at 1 at time 1. This
    /// default is returned for any type not matched below.
    /// </summary>
    public static UnityEngine.AnimationCurve GetSUICurve(SUI_CURVE_TYPE nType)
    {
        Keyframe frm1 = new Keyframe(0.0f, 0.0f, 0.0f, 1.0f);
        Keyframe frm2 = new Keyframe(0.75f, 1.1f, 0f, 0.0f);
        Keyframe frm3 = new Keyframe(1.0f, 1.0f, 0f, 0.0f);

        AnimationCurve curve = new AnimationCurve(frm1, frm2, frm3);

#region SUI_Curves
        // The type checks form two separate if-chains. BOUNCE_IN and BOUNCE_OUT are set in the
        // first chain and keep their curve because the second chain has no branch for them.
        // BOUNCE_IN overshoots to 1.1 at 0.8, while BOUNCE_OUT first dips to -0.1 at 0.2 before
        // rising to 1.
        if (nType == SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN)
        {
            frm1 = new Keyframe(0.0f, 0.0f, 0.0f, 0.0f);
            frm2 = new Keyframe(0.5f, 0.3f, 2.0f, 2.0f);
            frm3 = new Keyframe(0.8f, 1.1f, 0f, 0.0f);
            curve = new AnimationCurve(frm1,frm2);
            curve.AddKey(frm3);
            curve.AddKey(new Keyframe(1f, 1f, 0f, 0f));
        }
        else if (nType == SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_OUT)
        {
            frm1 = new Keyframe(0.0f, 0.0f, 0.0f, 0.0f);
            frm2 = new Keyframe(0.2f, -0.1f, 0f, 0f);
            frm3 = new Keyframe(0.75f, 0.5f, 3.0f, 3.0f);

            curve = new AnimationCurve(frm1,frm2);
            curve.AddKey(frm3);
            curve.AddKey(new Keyframe(1f, 1f, 0f, 0f));
        }
        if (nType == SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_LITE_IN)
        {
            frm1 = new Keyframe(0.0f, 0.0f, 0.0f, 0.0f);
            frm2 = new Keyframe(0.5f, 0.30f, 2f, 2f);
            frm3 = new Keyframe(0.90f, 1.018f, 0f, 0.0f);

            curve = new AnimationCurve(frm1,frm2);
            curve.AddKey(frm3);
            curve.AddKey(new Keyframe(1f, 1f, 0f, 0f));
        }
        else if (nType == SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_LITE_OUT)
        {
            frm1 = new Keyframe(0.0f, 0.0f, 0.0f, 0.0f);
            frm2 = new Keyframe(0.15f, -0.10f, 0f, 0f);
            frm3 = new Keyframe(0.75f, 0.5f, 3.0f, 3.0f);

            curve = new AnimationCurve(frm1,frm2);
            curve.AddKey(frm3);
            curve.AddKey(new Keyframe(1f, 1f, 0f, 0f));
        }
        else if( SUI_CURVE_TYPE.SUI_CURVE_POP_IN == nType || SUI_CURVE_TYPE.SUI_CURVE_POP_OUT == nType)
        {
            // Pop curves come from the SUICurves singleton instead of being built here.
            curve = SUICurves.GetInstance().GetCurve(nType);
        }
#endregion
        return curve;
    }
    
    public static UIAtlas GetUIAtlasWithPath(string path_)
    {
        // Loads the atlas prefab synchronously from the "ui" group. Null is returned if the
        // resource, its object or the UIAtlas component is missing.
        Res atlasRes = ResMngr.GetInstance().LoadSync("ui",path_);
        GameObject atlasObj = null;
        if (null == atlasRes)
        {
            return null;
        }
        atlasObj = (GameObject)atlasRes.GetObject();

        if (null == atlasObj) return null;

        return atlasObj.GetComponent<UIAtlas>();
    }
    
    /// <summary>
    /// Wraps the text in NGUI colour markup, opened with [RRGGBB] and closed with [-], for
    /// qualities 1 to 5. Any other quality returns the text unchanged. For example, quality 2 with
    /// "Sword" gives "[56f121]Sword[-]".
    /// </summary>
    public static string AddQualityColor(string text, int quality)
    {
        switch (quality)
        {
            case 1:
                text = string.Format("[FFFFFF]{0}[-]", text);
                break;
            case 2:
                text = string.Format("[56f121]{0}[-]", text);
                break;
            case 3:
                text = string.Format("[34ebf2]{0}[-]", text);
                break;
            case 4:
                text = string.Format("[de4cd4]{0}[-]", text);
                break;
            case 5:
                text = string.Format("[ff7c19]{0}[-]", text);
                break;
        }
        return text;
    }
    /// <summary>
    /// Uses the same gradient and outline values as the GOLD preset and writes the number without a
    /// space, so 3 becomes "VIP3".
    /// </summary>
    public static void SetVipLevel(UILabel _label,int _value)
    {
        _label.effectStyle = UILabel.Effect.Outline;
        _label.applyGradient = true;
        _label.gradientTop = new Color(254 / 255f, 244 / 255f, 45 / 255f, 255 / 255f);
        _label.gradientBottom = new Color(255 / 255f, 197 / 255f, 12 / 255f, 255 / 255f);
        _label.effectColor = new Color(119/255f, 43/255f, 28/255f, 255/255f );
        _label.color = Color.white;
        _label.text =string.Format("VIP{0}",_value);

    }
    public static void SetPVPLevel(UILabel _label, int _value)
    {
        _label.text = string.Format("PVP {0}", _value);
    }
    /// <summary>
    /// 设置角色评星
    /// </summary>
    /// <param name="layerStar">父物体</param>
    /// <param name="charTemplate">角色数据信息</param>
    public static void SetCharStar(GameObject layerStar, CharTable.Template charTemplate, bool isMidPos)
    {
        // Expects children named star1 to star6 under layerStar. A missing one makes FindChild
        // return null, and .gameObject then throws.
        if (null == layerStar || null== charTemplate) return;

        UISprite spStar = layerStar.transform.FindChild("star1").gameObject.GetComponent<UISprite>();
        int nStarWidth = spStar.width;
        // Star i is shown when i is no greater than charTemplate.star. For example, 3 stars show
        // star1 to star3 and hide star4 to star6.
        for (int i = 1, count = 6; i <= count; i++)
        {
            NGUITools.SetActive(layerStar.transform.FindChild(string.Format("star{0}", i)).gameObject
                            , (i <= charTemplate.star));
        }

        if (isMidPos)
        {
            // Centres the row by moving it left by half its total width, so width 30 with 3 stars
            // gives x = -45. The y and z positions are kept.
            Vector3 posMid = new Vector3(-(nStarWidth * charTemplate.star)/2,
                layerStar.transform.localPosition.y, layerStar.transform.localPosition.z);
            layerStar.transform.localPosition = posMid;
        }

        // Only the star1 sprite is re-skinned by quality. star2 to star6 keep whatever sprite the
        // prefab gave them.
        if (1 == charTemplate.quality)
        {
            spStar.spriteName = "sp_star_0";
        }
        else if (2 == charTemplate.quality)
        {
            spStar.spriteName = "sp_star_1";
        }
        else
        {
            spStar.spriteName = "sp_star";
        }
    }
    /// <summary>
    /// 设置角色边框的颜色
    /// </summary>
    /// <param name="spFrame">角色边框的Sprite</param>
    public static void SetCharFrame(UISprite spFrame, CharTable.Template charTemplate, bool isSoul=false)
    {
        if (null == spFrame || null == charTemplate) return;
        string strFrameName = "frame_char_{0}";
        // Soul frames use a different name pattern and cap quality at 5. For example, quality 6
        // gives "pice_frame_5", while a normal frame gives "frame_char_6".
        if (isSoul) strFrameName = "pice_frame_{0}";
        int n = charTemplate.quality;
        if (isSoul && 5 < n) n = 5;
        spFrame.spriteName = string.Format(strFrameName, n);
    }
    /// <summary>
    /// 设置文本颜色
    /// </summary>
    public static void SetLabelActiveColor(UILabel label, bool isActive)
    {
        if (null == label) return;
        if (isActive)
        {
            // Active text uses the NAME_AND_TITLE colours with an outline offset of one unit on
            // each axis. Inactive text takes the outline colour as its fill, at full alpha from
            // the three-argument Color, and drops the effect.
            label.color = new Color(255 / 255f, 213 / 255f, 104 / 255f);
            label.effectStyle = UILabel.Effect.Outline;
            label.effectDistance = Vector2.one;
            label.effectColor = new Color(33 / 255f, 67 / 255f, 94 / 255f, 255 / 255f);
        }
        else
        {
            label.color = new Color(33 / 255f, 67 / 255f, 94 / 255f);
            label.effectStyle = UILabel.Effect.None;
        }
    }
    /// <summary>
    /// 得到角色名 + 等级的字符串
    /// </summary>
    /// <param name="nameStr">名字</param>
    /// <param name="quality">角色品质</param>
    /// <param name="levelStr">要显示的等级</param>
    public static string GetNameWithLevel(string nameStr, int quality, int levelStr)
    {
        string strLv = string.Format("Lv.{0}", levelStr);
        // For example, ("Hero", 3, 12) gives "[34ebf2]Hero[-] Lv.12", where only the name carries
        // the colour markup.
        return string.Format("{0} {1}", AddQualityColor(nameStr, quality), strLv);
    }
    /// <summary>
    /// 得到角色的等级字符串
    /// </summary>
    /// <param name="levelStr">要显示的等级</param>
    public static string GetLevelString(int levelStr)
    {
        return string.Format("Lv.{0}", levelStr);
    }
    
    public static void SetToGray(GameObject targetObj, bool isGray)
    {
        if (null == targetObj) return;
        // GetComponentsInChildren includes the target's own sprites and, by default, only active
        // ones. Gray sets black at about 0.78 alpha (200/255), and turning gray off sets white, so
        // any tint the prefab had is lost.
        UISprite[] sps = targetObj.GetComponentsInChildren<UISprite>();
        if (null == sps) return;
        if (isGray)
        {
            foreach (UISprite sp in sps)
            {
                sp.color = new Color(0, 0, 0, 200f / 255.0f);
            }
        }
        else
        {
            foreach (UISprite sp in sps)
            {
                sp.color = Color.white;
            }
        }
    }
    /// <summary>
    /// 设置资源控件为可用状态
    /// </summary>
    /// <param name="targetObj">资源对象</param>
    /// <param name="isEnable">是否是可用状态</param>
    public static void SetToEnable(GameObject targetObj, bool isEnable)
    {
        if (null == targetObj) return;
        // Disabled sprites become mid grey at 130/255 alpha, about 0.51. Enabling sets them to
        // white, so any prefab tint is lost, just as in SetToGray.
        UISprite[] sps = targetObj.GetComponentsInChildren<UISprite>();
        if (null == sps) return;
        if (isEnable)
        {
            foreach (UISprite sp in sps)
            {
                sp.color = Color.white;
            }
        }
        else
        {
            foreach (UISprite sp in sps)
            {
                sp.color = new Color(128f/255, 128f/255, 128f/255, 130f/255);
            }
        }
    }
    /// <summary>
    /// Clear Childs
    /// </summary>
    public static void ClearChilds(GameObject parent)
    {
        if (null == parent) return;
        // The children are copied into an array before anything is destroyed, so that removal
        // cannot shift the indices being read. Each child is also deactivated first so it
        // disappears at once, even if destruction happens later in the frame.
        GameObject[] childOb = new GameObject[parent.transform.childCount];
        for (int i = 0; i < parent.transform.childCount; i++)
            childOb[i] = parent.transform.GetChild(i).gameObject;

        for (int i = 0; i < childOb.Length; i++)
        {
            NGUITools.SetActive(childOb[i].gameObject, false);
            NGUITools.Destroy(childOb[i]);

        }
    }
    /// <summary>
    /// 设置货币 显示
    /// </summary>
    public static void SetCurrency(ShopTable.Template _temp, UISprite _icon)
    {
        // An unmatched cost type leaves the icon sprite as it was.
        if (_temp.costType == (int)ITEM_COST_TYPE.COST_YUANBAO)
        {
            _icon.spriteName = "item_yuanbao";
        }
        else if (_temp.costType == (int)ITEM_COST_TYPE.COST_GOLD)
        {
            _icon.spriteName = "item_tongbi";
        }
        else if (_temp.costType == (int)ITEM_COST_TYPE.COST_HONOUR)
        {
            _icon.spriteName = "item_honour";
        }
    }
    public static void SetLabelLocalization(Transform _parent)
    {
        // Each active label's current text is used as a lookup key. Labels whose key has no
        // non-empty entry keep their text, and GetText is called twice for each label that is
        // translated.
        UILabel[] _labels = _parent.GetComponentsInChildren<UILabel>();
        for (int index = 0; index < _labels.Length; index++)
        {
            if (string.IsNullOrEmpty(DataMngr.GetText(_labels[index].text))) continue;
            _labels[index].text = DataMngr.GetText(_labels[index].text);
        }
    }
    /// <summary>
    /// convert Seconds To DataTime 
    /// </summary>
    /// <param name="time"></param>
    public static string ConvertSecondsToDataTime(int time)
    {
        // Negative input is clamped to 0. For example, 3725 is 1 h, 2 min and 5 s, which gives
        // "01:02:05". Hours do not wrap at 24, so 90000 gives "25:00:00".
        if (time < 0) time = 0;
        int hour = time / 3600;
        int min = (time % 3600) / 60;
        int sec = (time % 3600) % 60;
        return string.Format("{0:00}:{1:00}:{2:00}", hour, min, sec);
    }

	/// <summary>
	/// Gets the length of the string's visual look, where characters
	/// in the range [0x4E00,0x9FFF] are counted as being double.
	/// </summary>
	/// <returns>The look length.</returns>
	/// <param name="name">Name.</param>
    public static int GetCharNameLength(string name)
    {
        // Counts UTF-16 chars rather than text elements, so a surrogate pair adds 2. For example,
        // "ab" followed by two CJK ideographs gives 6. A null name throws.
        char[] cname = name.ToCharArray();
        int nLen = 0;
        for (int i = 0; i < cname.Length; i++)
        {
            // count Chinese characters double
            if (cname[i] >= 0x4E00 && cname[i] <= 0x9FFF)
            {
                nLen += 2;
            }
            else
            {
                nLen++;
            }
        }
        return nLen;
    }

    public static string GetClampedCharName(string name,int maxLen)
    {
        return name;
    }
    /// <summary>
    /// 把需显示的数字分割成每个数字
    /// </summary>
    /// <param name="v">需分割的数字</param>
    /// <returns>分割后的数组，如果数字不合法，返回null</returns>
    public static int[] SplitNumber(int v)
    {
        // Digits are taken from the decimal string, so 305 gives {3, 0, 5}. For a negative number
        // the leading sign fails TryParse, so -7, for example, returns null.
        char[] cvs = v.ToString().ToCharArray();
        int[] res = new int[cvs.Length];
        for (int i = 0; i < cvs.Length; i++)
        {
            int n = 0;
            if (!int.TryParse(cvs[i].ToString(), out n)) return null;
            res[i] = n;
        }
        return res;
    }
    /// <summary>
    /// 替换头像斜角的颜色
    /// </summary>
    public static void ChangeHeadSpriteColor(UISprite sprite, int quality)
    {
        // Builds the sprite name directly from quality with no range check, so 4 gives "frame_4".
        sprite.spriteName = string.Format("frame_{0}", quality);
    }
    /// <summary>
    /// Set the Chat Window's Scrollbar Posstion
    /// </summary>
    public static void ReVerScrollViewPosition(UIGrid grid, UIScrollView scrollView)
    {
        // Sets the view's y to f, half of the clip height (w of baseClipRegion) minus one cell
        // height, replacing the previous y. The clip centre then moves down by f so the visible
        // area stays in place on screen. A cell at the view's origin ends up against the top edge.
        // For example, a 400-high clip with 100-high cells gives f = 150.
        UIGrid _uigrid = grid;
        float fValue = _uigrid.cellHeight;
        GameObject goTemp = scrollView.gameObject;
        Vector4 tempV4 = goTemp.GetComponent<UIPanel>().baseClipRegion;
        float fHeight = tempV4.w;
        float f = (fHeight - fValue) / 2;

        Vector3 tempPos = new Vector3(goTemp.transform.localPosition.x, f, goTemp.transform.localPosition.z);
        goTemp.transform.localPosition = tempPos;

        tempV4 = goTemp.GetComponent<UIPanel>().baseClipRegion;
        Vector4 rangeV4 = new Vector4(tempV4.x, tempV4.y - f, tempV4.z, tempV4.w);
        goTemp.GetComponent<UIPanel>().baseClipRegion = rangeV4;
    }

    /// <summary>
    /// Set the Chat Window's Horizontal Scrollbar Posstion
    /// </summary>
    public static void ReVerScrollViewPositionHorizontal(UIGrid grid, UIScrollView scrollView)
    {
        // Horizontal counterpart that uses the clip width (z) and cellWidth. The view's x is set
        // to -f and the clip centre moves right by f. For example, a 600-wide clip with 150-wide
        // cells gives f = 225, which puts a cell at the origin against the left edge. SUIActivity
        // calls this once after building its tabs.
        UIGrid _uigrid = grid;
        float fValue = _uigrid.cellWidth;
        GameObject goTemp = scrollView.gameObject;
        Vector4 tempV4 = goTemp.GetComponent<UIPanel>().baseClipRegion;
        float fHeight = tempV4.z;
        float f = (fHeight - fValue) / 2;

        Vector3 tempPos = new Vector3(-f, goTemp.transform.localPosition.y, goTemp.transform.localPosition.z);
        goTemp.transform.localPosition = tempPos;

        tempV4 = goTemp.GetComponent<UIPanel>().baseClipRegion;
        Vector4 rangeV4 = new Vector4(tempV4.x + f, tempV4.y, tempV4.z, tempV4.w);
        goTemp.GetComponent<UIPanel>().baseClipRegion = rangeV4;
    }
}
