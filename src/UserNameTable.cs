/*
 * Reads surname, male and female given-name pools as comma-separated strings and keeps only the
 * last parsed row. OnBuild strips double quotes and splits each pool into an array.
 */
using System;

public class UserNameTable : DataTable
{
    private Template template;

    public class Template
    {
        public string firstName;
        public string boyName;
        public string girlName;

        public string[] firstNameArray;
        public string[] boyNameArray;
        public string[] girlNameArray;
    }

    public UserNameTable(string path)
        : base(path)
    {
    }

    // == index
    public Template GetTemplate()
    {        
        return template;
    }

    protected override bool OnParseLine(int lineNum)
    {
        Template temp = new Template();
        temp.firstName = GetString("姓", string.Empty, true);
        temp.boyName = GetString("男名", string.Empty, true);
        temp.girlName = GetString("女名", string.Empty, true);

        // Each row replaces the previous one, so with several rows only the last is kept.
        template = temp;
        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    public override bool OnBuild()
    {
        // If no row was parsed, template stays null and GetTemplate returns null.
        if ( template != null )
        {
            // == 处理姓
            template.firstName = template.firstName.Replace("\"", string.Empty );
            // For "a,b,c" the array is ["a","b","c"]; an empty field gives a one-element array
            // holding an empty string.
            template.firstNameArray = template.firstName.Split(',');

            // == 处理男名
            template.boyName = template.boyName.Replace("\"", string.Empty );
            template.boyNameArray = template.boyName.Split(',');

            // == 处理女名
            template.girlName = template.girlName.Replace("\"", string.Empty);
            template.girlNameArray = template.girlName.Split(',');   
        }
        

        return true;
    }
}
