/*
 * Loads character shapes in file order. During OnBuild, each shape gets a list of male/female
 * character pairs indexed by evolution step. BuildCharTemplate starts at the character named by
 * the shape's male or female index and follows characterEvolution links. It places each step into
 * the pair at the same position, so charList[n] holds the nth evolution for both sexes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShapeTable : DataTable
{
    /// <summary>
    /// Either side stays null when that sex's chain is shorter or its starting character is not
    /// found.
    /// </summary>
    public class CharPair
    {
        public CharTable.Template maleTemplate = null;
        public CharTable.Template femaleTemplate = null;
    }

	public class Template
	{
        public int prototypeID = -1;
        public string prototypeStr;
        public string name;
        public string desc;
        public List<CharPair> charList = new List<CharPair>();
        public string maleIndex_;
        public string femaleIndex_;
	}

    List<Template> templateList;

	public ShapeTable(string path) : base(path)
	{
        templateList = new List<Template>();
	}

    /// <summary>
    /// Returns null for any index outside 0 to Count - 1.
    /// </summary>
    public Template GetTemplateByIndex(int index)
    {
        if (index < 0 || index >= templateList.Count)
            return null;
        return templateList[index];
    }

	protected override bool OnParseLine(int lineNum)
	{
		Template template = new Template();
		template.prototypeID = GetInt("形态编号", -1, true);
        template.prototypeStr = GetString("形态索引", null, true);
		template.name = GetString("形态名称", null, true);
		template.desc = GetString("形态描述", null, true);
        template.maleIndex_ = GetString("角色索引_男", null, true);
        template.femaleIndex_ = GetString("角色索引_女", null, true);

		templateList.Add(template); 
        
		return true;
	}
	
	protected override bool OnLoadComplete()
	{
		return true;
	}
	
	public override bool OnBuild()
	{
		for(int i = 0; i < templateList.Count; i++)
		{
			Template template = templateList[i];
            template.name = DataMngr.GetText(template.name);
            template.desc = DataMngr.GetText(template.desc);

            // GetCharPair creates pairs on demand, so the longer chain decides how many pairs
            // exist. For example, a male chain of 3 and a female chain of 2 give three pairs, and
            // the last has femaleTemplate null.
            BuildCharTemplate(template, (int)ePlayerSex.SEX_BOY);
            BuildCharTemplate(template, (int)ePlayerSex.SEX_GIRL);

            // The index keys are needed only by the two calls above.
            template.maleIndex_ = null;
            template.femaleIndex_ = null;
		}
        return true;
	}


    /// <summary>
    /// When the starting character is not found, this sex adds nothing to charList.
    /// </summary>
    void BuildCharTemplate(Template template, int sex)
    {
        CharTable.Template t = DataMngr.GetCharTemplate((sex == (int)ePlayerSex.SEX_BOY) ? template.maleIndex_ : template.femaleIndex_);
        if (t == null)
            return;

        int starIndex = 0;
        CharTable.Template curTemplate = t;

        do 
        {
            CharPair pair = GetCharPair(template, starIndex);
            if (sex == (int)ePlayerSex.SEX_BOY)
                pair.maleTemplate = curTemplate;
            else
                pair.femaleTemplate = curTemplate;

            curTemplate = GetNexStarCharTemplate(curTemplate);
            starIndex++;
        } while (curTemplate != null);

    }

    /// <summary>
    /// starIndex grows by one from 0, and each call either reads an existing pair or appends
    /// exactly one. The index therefore never passes charList.Count.
    /// </summary>
    CharPair GetCharPair(Template template, int starIndex)
    {
        CharPair result = null;
        if(starIndex >= template.charList.Count)
        {
            result = new CharPair();
            template.charList.Add(result);
        }
        else
        {
            result = template.charList[starIndex];
        }

        return result;
    }

    /// <summary>
    /// The chain ends when a character has no characterEvolution.
    /// </summary>
    CharTable.Template GetNexStarCharTemplate(CharTable.Template charTemplate)
    {
        if (charTemplate.characterEvolution == null)
            return null;
        return charTemplate.characterEvolution.characterTamplete;
    }
}
