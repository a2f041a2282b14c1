/*
 * Loads comma-separated data tables, either from files on disk or from packed Unity text assets,
 * and hands each data row to a derived table through the abstract OnParseLine hook. Load walks
 * every configured path and takes the column names from the first line of the first file only. It
 * splits each later line into a shared buffer, keeping commas inside double quotes, and the
 * derived class then pulls typed values by column name through the protected getters. Those
 * getters treat an absent column, an empty field or the text "null" as missing and return the
 * default or throw ColumnNotFoundException, while an unparsable number throws ParseException. Both
 * exceptions are caught per line and end the load, and OnBuild is left for the caller to run once
 * all tables have loaded.
 */
using System.IO;
using System.Text;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;

public abstract class DataTable 
{
    /// <summary>
    /// Thrown when a required column is missing from the header or empty on the current line;
    /// ParseData catches it and logs the name from GetColumnName with the line number.
    /// </summary>
    public class ColumnNotFoundException : Exception
    {
        string columnName;
        public ColumnNotFoundException(string col)
        {
            columnName= col;
        }
        public string GetColumnName()
        {
            return columnName;
        }
    }

    /// <summary>
    /// Thrown when a field's text cannot be parsed as the requested number type; ParseData logs the
    /// text from GetParseData and fails the load.
    /// </summary>
    public class ParseException : Exception
    {
        string data;
        public ParseException(string d)
        {
            data= d;
        }
        public string GetParseData()
        {
            return data;
        }
    }

    /// <summary>
    /// Holds one field read three ways: the raw text plus its int and double readings, each left at
    /// 0 when the text does not parse. GetDyncmicParam builds it.
    /// </summary>
    public class DynamicParam
    {
        public DynamicParam(string str_,int n_,double f_)
        {
            str= str_;
            n= n_;
            f= f_;
        }

        public string str;
        public int n;
        public double f;
    }

    /// <summary>
    /// Walks the parenthesised groups inside one field: "(a, 1)(b, 2)" yields ["a","1"] and then
    /// ["b","2"]. Call NextValues before reading; until then Values returns null and the getters
    /// have nothing to index.
    /// </summary>
    public class DataSet
    {
        private string columnName;
        private string[] values;
        private MatchCollection result;
        private int cursor;
        public DataSet(string colName, string s)
        {
            // The lookbehind and lookahead keep the parentheses out of each match, and the lazy
            // .*? ends a group at the first ')' so adjacent groups stay apart. Text outside
            // parentheses is ignored, and an empty string gives zero groups.
            result = Regex.Matches(s, "(?<=\\()(.*?)(?=\\))");
        }

        /// <summary>
        /// Splits the next group on commas and trims each part, returning false once all groups are
        /// used. The cursor never rewinds, so a set can be walked only once.
        /// </summary>
        public bool NextValues()
        {
            if (cursor < result.Count)
            {
                string content = result[cursor].Value;
                values = content.Split(',');
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = values[i].Trim();
                }
                ++cursor;
                return true;
            }
            return false;
        }

        public string[] Values()
        {
            return values;
        }

        /// <summary>
        /// An index at or past the number of parts in the current group throws
        /// ColumnNotFoundException.
        /// </summary>
        public string GetString(int index)
        {
            if (index >= values.Length)
            {
                throw new ColumnNotFoundException(columnName);
            }
            return values[index];
        }

        /// <summary>
        /// Parses with int.TryParse in the current culture; a part that is not an integer throws
        /// ParseException.
        /// </summary>
        public int GetInt(int index)
        {
            if (index >= values.Length)
            {
                throw new ColumnNotFoundException(columnName);
            }
            int n = 0;
            if(!int.TryParse(values[index], out n))
            {
                throw new ParseException(values[index]);
            }
            return n;
        }

        public long GetLong(int index)
        {
            if (index >= values.Length)
            {
                throw new ColumnNotFoundException(columnName);
            }
            long l = 0;
            if (!long.TryParse(values[index], out l))
            {
                throw new ParseException(values[index]);
            }
            return l;
        }

        /// <summary>
        /// Unlike GetInt and GetDouble, this parses with the invariant culture, so '.' is always
        /// the decimal separator, and thousands separators are accepted.
        /// </summary>
        public float GetFloat(int index)
        {
            if (index >= values.Length)
            {
                throw new ColumnNotFoundException(columnName);
            }
            float f = 0f;
            if (!float.TryParse(values[index], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out f))
            {
                throw new ParseException(values[index]);
            }
            return f;
        }

        /// <summary>
        /// Uses the current culture, so the decimal separator follows the device settings.
        /// </summary>
        public double GetDouble(int index)
        {
            if (index >= values.Length)
            {
                throw new ColumnNotFoundException(columnName);
            }
            double d = 0;
            if (!double.TryParse(values[index], out d))
            {
                throw new ParseException(values[index]);
            }
            return d;
        }
    }

    private string[] filePaths;//多文件用
	private int fileIndex;//当前正在访问的文件索引
    /// <summary>
    /// Maps each header name to its zero-based column index. It is built from the first file's
    /// header and reused for every later file.
    /// </summary>
    private Dictionary<string,int> name2Index;
	/// <summary>
	/// Allocated only during Load and overwritten by SplitColumn on every line; a line may hold at
	/// most 1024 fields.
	/// </summary>
	private string[] currLineValues;
	/// <summary>
	/// Number of fields found on the current line. Slots beyond it still hold text from earlier
	/// lines, and GetValueByName ignores them.
	/// </summary>
	private int currLineValueCount;

    /// <summary>
    /// Called once for each non-comment data line after the line has been split. Read its fields
    /// with the protected getters, and return false to end the load.
    /// </summary>
    protected abstract bool OnParseLine(int lineNum);
    /// <summary>
    /// Runs after every file has loaded; Load returns true whatever this returns.
    /// </summary>
    protected abstract bool OnLoadComplete();
    /// <summary>
    /// This class never calls it. Derived tables use it to link their rows to templates held by
    /// other tables, so it belongs after those tables have loaded.
    /// </summary>
    public abstract bool OnBuild();
    /// <summary>
    /// Code page used to decode files read from disk; packed assets are read through TextAsset.text
    /// instead.
    /// </summary>
    private const string FILE_ENCODING = "GBK";

    public DataTable(string path)
	{
		filePaths= new string[1];
		filePaths[0]= path;
	}

	public DataTable(string[] paths)
	{
		filePaths= paths;
	}

	/// <summary>
	/// Returns the path as passed to the constructor, without the directory and extension that Load
	/// adds; the error messages use it.
	/// </summary>
	public string GetFilePath()
	{
		return filePaths[fileIndex];
	}

	/// <summary>
	/// Returns false when there are no paths, or when any file fails to open or parse, and stops at
	/// that first failure. Rows parsed before it stay in the derived table.
	/// </summary>
	public bool Load()
	{
        if(filePaths == null)
        {
            return false;
        }

		currLineValues= new string[1024];
		currLineValueCount= 0;
		for(int i= 0; i < filePaths.Length; ++i)
		{
			string path= filePaths[i];
			// For example, with directory "Data/" and extension ".csv", the path "items" becomes
			// "Data/items.csv"; DataMngr supplies both parts.
			path= DataMngr._GetDirPath()+path + DataMngr._GetExtName();
			// Only the first file's header defines the column names. Later files must keep the
			// same column order, and their first line is skipped unread.
			bool bParseCol= (i == 0);
            // Packed builds read the text through the resource manager; otherwise the file is
            // opened from disk.
            bool ret = DataMngr._isPack() ? LoadByUnity(path, bParseCol) : LoadByFile(path, bParseCol);
            if(!ret)
            {
                return false;
            }
		}
		currLineValues= null;
		currLineValueCount= 0;

        OnLoadComplete();
		return true;
	}

	/// <summary>
	/// Opens with FileShare.ReadWrite so a process already holding the file open does not block the
	/// read. Failing to open the file or to create the GBK reader returns false.
	/// </summary>
	private bool LoadByFile(string path,bool parseColumn)
	{
        FileStream fs = null;
        try
        {
            fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        } 
        catch (System.Exception e)
        {
            return false;
        }
        
        StreamReader sr = null;
        try
        {
            sr = new StreamReader(fs, System.Text.Encoding.GetEncoding(FILE_ENCODING));
        }
        catch (System.Exception e)
        {
            fs.Close();
            fs = null;
            return false;
        }
		
        int lineCount= 0;
		bool ret= true;
		while(!sr.EndOfStream)
		{
			string line= sr.ReadLine();
			if(lineCount == 0)
			{// 第0行是字段
				if(parseColumn)
				{
					ParseColumn(line);
				}
			}
			else
			{
				if(!ParseData(line, lineCount))
				{// 解析数据出现错误
					ret= false;
					break;
				}
			}
			++lineCount;
		}

		sr.Close();
		sr= null;
		fs.Close();
		fs= null;
		return ret;
	}

    /// <summary>
    /// Loads the table as a TextAsset from the "data" resource group. A missing resource, a missing
    /// asset or empty text each return false.
    /// </summary>
    private bool LoadByUnity(string path, bool parseColumn)
    {
        Res res = ResMngr.GetInstance().LoadSync("data", path);
        if (res == null)
        {
            return false;
        }
        TextAsset ta = (TextAsset)res.GetObject();
        if(ta == null)
        {
            return false;
        }
        string text = ta.text;
        if(text.Length <= 0)
        {
            return false;
        }
        // Lines split on "\r\n" only, so text saved with bare "\n" reaches the parser as one line.
        // A trailing "\r\n" moves start to text.Length and ends the loop, so it adds no empty
        // line: "a\r\nb\r\n" gives "a" and "b".
        string s = "\r\n";
        int lineCount = 0;
        for (int start = 0; start < text.Length; )
        {
            int end = text.IndexOf(s, start);
            if (end < 0)
            {
                end = text.Length;
            }
            string line = text.Substring(start, end - start);
            if (lineCount == 0)
            {
                if (parseColumn)
                {
                    ParseColumn(line);
                }
            }
            else
            {
                // A failing line returns at once; there are no streams to close here.
                if (!ParseData(line, lineCount))
                {
                    return false;
                }
            }
            ++lineCount;
            start = end + s.Length;
        }
        return true;
    }

	/// <summary>
	/// Splits the header on plain commas, with no quote handling. On a repeated name it logs an
	/// error and returns, so that column and every column to its right get no index and read as
	/// missing.
	/// </summary>
	private void ParseColumn(string lineStr)
	{
		name2Index= new Dictionary<string, int>();
		string[] columns= lineStr.Split(',');
		for(int i= 0; i < columns.Length; ++i)
		{
			string c= columns[i];
			if(name2Index.ContainsKey(c))
            {
                Debug.LogError("File["+filePaths[fileIndex] + "] column[" + c + "] had exist!");
				return;
            }
			else
            { 
				name2Index.Add(c, i);
            }
		}
	}

	/// <summary>
	/// Returns true for a comment line or a line that OnParseLine accepted. A refused line, or a
	/// caught ColumnNotFoundException or ParseException, logs the line number and returns false,
	/// which ends Load.
	/// </summary>
	private bool ParseData(string lineStr, int lineNum)
	{
		try
		{
			// A line shorter than two characters, such as an empty one, makes Substring throw. The
			// exception is logged, and the line is still split and passed to OnParseLine.
			if(lineStr.Substring(0, 2).Equals("//"))
			{// //开头的是注释,不解析
				return true;
			}
		}
		catch (Exception)
		{
			Debug.LogError("ParseData Exception");
		}

		currLineValueCount= SplitColumn(lineStr);
        try
        {
            if (!OnParseLine(lineNum))
            {
                Debug.LogError("File["+GetFilePath() + "] Line[" + lineNum + "] prototype may had exist!");
                return false;
            }
        }
        catch (ColumnNotFoundException e)
        {
            Debug.LogError("Line["+lineNum+"] could not find \"" + e.GetColumnName() + "\" column.");
            return false;
        }
        catch (ParseException e)
        {
            Debug.LogError("Line[" + lineNum + "] parse failed! data=\"" + e.GetParseData() + "\"");
            return false;
        }
		return true;
	}

	// 字段之间分开
	private int SplitColumn(string lineStr)
	{
		// A comma inside double quotes does not split, so 1,"a,b",2 yields 1, a,b and 2 after
		// deleteQuotation. A trailing comma adds no empty field: "1,2," gives two fields, while
		// "1,,2" gives three with an empty middle one.
		int col= 0;
		bool doubleQuotation= false; // 双引号标志
		int startIndex= 0;
		for(int i= 0; i < lineStr.Length; ++i)
		{
			char c= lineStr[i];
			if(c == '"')
			{
				doubleQuotation= !doubleQuotation;
			}
			if(c == ',' && !doubleQuotation)
			{
				string s= lineStr.Substring(startIndex, i-startIndex);
				startIndex= i+1;
				currLineValues[col++]= deleteQuotation(s);
			}
		}
		// The last field has no comma after it, so it is stored here unless the line ended with a
		// comma.
		if(startIndex < lineStr.Length)
		{
			string s= lineStr.Substring(startIndex, lineStr.Length-startIndex);
			currLineValues[col++]= deleteQuotation(s);
		}
		return col;
	}

	/// <summary>
	/// Removes at most one quote from each end and leaves inner quotes, so "say ""hi""" becomes say
	/// ""hi"".
	/// </summary>
	private string deleteQuotation(string s)
	{
		if(s.Length <= 0)
		{
			return s;
		}
		if(s[0] == '"')
		{
			s= s.Remove(0, 1);
		}
		int len= s.Length - 1;
		if(s[len] == '"')
		{
			s= s.Remove(len, 1);
		}

		return s;
	}

    /// <summary>
    /// With mustExist set, a missing value throws ColumnNotFoundException. Otherwise defaultValue
    /// comes back, which also covers fields that are empty or hold "null".
    /// </summary>
    protected string GetString(string name, string defaultValue = "", bool mustExist = false)
    {
        string val = GetValueByName(name);
        if (val == null)
        {
			if(mustExist)
			{
				throw new ColumnNotFoundException(name);
			}
            return defaultValue;
        }
        return val;
    }

	/// <summary>
	/// Parses with int.TryParse in the current culture. Text such as "1.5" or "abc" throws
	/// ParseException even when mustExist is false, because only a missing value falls back to the
	/// default.
	/// </summary>
	protected int GetInt(string name, int defaultVal = 0, bool mustExist = false)
	{
		string str= GetValueByName(name);
		if(str == null)
		{
			if(mustExist)
			{
				throw new ColumnNotFoundException(name);
			}
			return defaultVal;
		}
		int ivalue= 0;
		if(!int.TryParse(str, out ivalue))
		{
			throw new ParseException(str);
		}
		return ivalue;
	}

	protected long GetLong(string name, long defaultValue, bool mustExist)
	{
		string str= GetValueByName(name);
		if(str == null)
		{
			if(mustExist)
			{
				throw new ColumnNotFoundException(name);
			}
			return defaultValue;
		}
		long ivalue= 0;
		if(!long.TryParse(str, out ivalue))
		{
			throw new ParseException(str);
		}
		return ivalue;
	}

	/// <summary>
	/// Uses the invariant culture with thousands allowed, so a quoted field "1,234.5" reads as
	/// 1234.5.
	/// </summary>
	protected float GetFloat(string name, float defaultValue, bool mustExist)
	{
		string str= GetValueByName(name);
		if(str == null)
		{
			if(mustExist)
			{
				throw new ColumnNotFoundException(name);
			}
			return defaultValue;
		}
		float fvalue= 0;
		if(!float.TryParse(str, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fvalue))
		{
			throw new ParseException(str);
		}
		return fvalue;
	}

	protected double GetDouble(string name, double defaultValue, bool mustExist)
	{
		string str= GetValueByName(name);
		if(str == null)
		{
			if(mustExist)
			{
				throw new ColumnNotFoundException(name);
			}
			return defaultValue;
		}
		double dvalue= 0;
		if(!double.TryParse(str, out dvalue))
		{
			throw new ParseException(str);
		}
		return dvalue;
	}

    /// <summary>
    /// The field must be an integer, and only 1 reads as true: "0" and "2" give false, and "true"
    /// throws ParseException.
    /// </summary>
    protected bool GetBoolean(string name, bool defaultValue, bool mustExist)
    {
        string str = GetValueByName(name);
        if (str == null)
        {
            if (mustExist)
            {
                throw new ColumnNotFoundException(name);
            }
            return defaultValue;
        }
        int n = 1;
        if(!int.TryParse(str,out n))
        {
            throw new ParseException(str);
        }
        return n == 1;
    }

    /// <summary>
    /// Never throws ParseException. The text is kept as it is, and a failed int or double parse
    /// leaves 0, so "3.5" gives n = 0 and f = 3.5.
    /// </summary>
    protected DynamicParam GetDyncmicParam(string name, bool mustExist)
    {
        string str = GetString(name,string.Empty,mustExist);
        int n = 0;
        int.TryParse(str, out n);
        double d = 0;
        double.TryParse(str, out d);

        return new DynamicParam(str, n, d);
    }

    /// <summary>
    /// When the column is optional, a missing value becomes the empty string, which yields a set
    /// with no groups. When mustExist is true, GetString throws before the null default can reach
    /// the regex.
    /// </summary>
    protected DataSet GetDataSet(string name, bool mustExist = false)
    {
        string val = GetString(name, mustExist ? null : string.Empty, mustExist);
        return new DataSet(name,val);
    }

    /// <summary>
    /// Returns null when the name is not in the header, the line has fewer fields than that index,
    /// the field is empty, or it holds the literal text "null". Every typed getter relies on this
    /// to choose between the default and an exception.
    /// </summary>
    private string GetValueByName(string name)
    {
        int col = 0;
        if (name2Index.TryGetValue(name, out col))
        {
            if (col < currLineValueCount)
            {
                if (currLineValues[col].Length > 0)
                {
                    string value = currLineValues[col];
                    if (value != "null")
                    {
                        return value;
                    }
                }
            }
        }
        return null;
    }
}
