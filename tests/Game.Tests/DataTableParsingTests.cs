/*
 * Load writes the given text to a fresh temporary folder as GBK, points DataMngr there, and builds
 * a FormationTable from it, returning null when Load reports failure.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

// The CSV rules of DataTable through a real table class, read from loose GBK files as the
// unpacked route does.
[Collection("Engine")]
public class DataTableParsingTests
{
    static FormationTable Load(string text)
    {
        // A new folder for each call keeps tables written by other calls from being read.
        string dir = Path.Combine(Path.GetTempPath(), "table_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        // Without the code-pages provider, Encoding.GetEncoding("GBK") throws on .NET Core.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        File.WriteAllText(Path.Combine(dir, "formation.csv"), text, Encoding.GetEncoding("GBK"));
        DataMngr.InitMngr(false, dir); // sets the loose-file route; the other tables are absent here
        FormationTable table = new FormationTable("/formation");
        return table.Load() ? table : null;
    }

    [Fact]
    public void ColumnsAreFoundByNameQuotedCellsKeepCommasAndSetsAreGrouped()
    {
        // The row starting with // is skipped, which leaves levDataList with one entry, and the
        // quoted cells keep their inner commas.
        FormationTable table = Load(
            "阵法索引,阵法编号,等级,开放等级,前军效果,中军效果,后军效果\r\n" +
            "F1,7,1,3,\"(atk,0,0.5)(def,0,0.25)\",\"(hp,0,10)\",\"(spd,0,2)\"\r\n" +
            "//F1,7,2,3,(x,0,1),(x,0,1),(x,0,1)\r\n");
        FormationTable.Template t = table.GetTemplate(7);
        Assert.Equal("F1", t.prototypeStr);
        Assert.Equal(3, t.openLevel);
        Assert.Single(t.levDataList);
        Assert.Equal("def", t.GetFieldInfo(1, 0).effName);
        Assert.Equal(0.25f, t.GetFieldInfo(1, 0).effValue);
        Assert.Equal(10f, t.GetFieldInfo(1, 1).effValue);
    }

    [Fact]
    public void MissingRequiredColumnOrSetValueFailsTheLoad()
    {
        // The first text has effects with one part instead of three, and the second lacks the last
        // effect column; either one makes Load fail.
        Assert.Null(Load("阵法索引,阵法编号,等级,开放等级,前军效果,中军效果,后军效果\r\nF2,8,1,3,(a),(b),(c)\r\n"));
        Assert.Null(Load("阵法索引,阵法编号,等级,开放等级,前军效果,中军效果\r\nF1,7,1,3,(a,0,1),(b,0,1)\r\n"));
    }
}
