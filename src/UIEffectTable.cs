/*
 * Describes UI effects by unique name: resource path, texture size, bounds box size, and a list of
 * trigger times read from a multi-value column. Rows whose name is already present are rejected.
 */
using System.Collections.Generic;

public class UIEffectTable : DataTable
{
    public class Template
    {
        public string name = string.Empty;
        public string path = string.Empty;
        /// <summary>
        /// 16 matches the default passed to GetInt when the size columns are parsed.
        /// </summary>
        public int texWidth = 16;
        public int texHeight = 16;
        public float cameraWidth = 1.0f;  // size of the bounds box
        public float cameraHeight = 1.0f;
        public List<float> triggerList;
    }

    private Dictionary<string, Template> strDict;

    public UIEffectTable(string path)
        : base(path)
    {
        strDict = new Dictionary<string, Template>();
    }

    // == index
    public Template GetTemplate(string name)
    {
        Template template = null;
        // Returns null for an unknown name, because TryGetValue sets template to null on a miss.
        strDict.TryGetValue(name, out template);
        return template;
    }	
	
	protected override bool OnParseLine(int lineNum)
    {
        Template template = new Template();
        template.name = GetString("特效名", string.Empty, true);
        template.path = GetString("资源路径", string.Empty, true);
        template.texWidth = GetInt("纹理宽度", 16, true);
        template.texHeight = GetInt("纹理高度", 16, true);
        template.cameraWidth = GetFloat("包围盒宽度", 1, true);
        template.cameraHeight = GetFloat("包围盒高度", 1, true);

        template.triggerList = new List<float>();
        DataSet ds = GetDataSet("触发时间点", false);
        // triggerList is created before the loop, so it is an empty list rather than null when no
        // values are read; each NextValues step adds one float.
        while (ds.NextValues())
        {
            float time = ds.GetFloat(0);
            template.triggerList.Add(time);
        }

        // The first row with a name wins, and the later row fails parsing.
        if (strDict.ContainsKey(template.name))
        {
            return false;
        }       

        strDict.Add(template.name, template);
        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    public override bool OnBuild()
    {
        return true;
    }
}
