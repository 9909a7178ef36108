/*
 * Writes small workbooks with EPPlus into a temp folder and reads them back through ExcelManager.
 * Each sheet has the layout ExcelManager reads: row 1 type names, row 2 remarks, row 3 field names
 * of the target class, and data from row 4. Data_Test has a field for each type the parser takes.
 * The tests cover parsing, appending rows, a copy with one edited row, creating a workbook,
 * deleting a row and generating a C# data class from a sheet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using OfficeOpenXml;
using UnityEngine;
using Xunit;

/// <summary>
/// Not in the "game" collection, so these tests do not wait on the game tests.
/// </summary>
public class ExcelManagerTests : IDisposable
{
    public class Data_Test
    {
        public string m_Str; public string[] m_StrArr; public List<string> m_StrList;
        public float m_F; public float[] m_FArr; public List<float> m_FList;
        public int m_I; public int[] m_IArr; public List<int> m_IList; public List<int[]> m_IArrList; public List<string[]> m_StrArrList;
        public Vector2 m_V2; public Vector3 m_V3; public Vector2[] m_V2Arr; public List<Vector2[]> m_V2ArrList;
        public bool m_B; public bool[] m_BArr; public List<bool> m_BList; public E_AniState m_State;
    }

    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own GUID folder. Dispose
    /// deletes the folder with its contents.
    /// </summary>
    readonly string m_Dir = Path.Combine(Path.GetTempPath(), "excel-" + Guid.NewGuid().ToString("N"));

    public ExcelManagerTests() { Directory.CreateDirectory(m_Dir); }

    public void Dispose() { Directory.Delete(m_Dir, true); }

    /// <summary>Writes one sheet: row 1 types, row 2 remarks, row 3 field names, then the data rows.</summary>
    string Make(params object[][] rows)
    {
        // Always writes Test.xlsx in the test's folder.
        string path = Path.Combine(m_Dir, "Test.xlsx");
        using (var package = new ExcelPackage(new FileInfo(path)))
        {
            ExcelWorksheet ws = package.Workbook.Worksheets.Add("Sheet1");
            // EPPlus cells are 1-based, so rows[i][j] lands in row i+1, column j+1.
            for (int i = 0; i < rows.Length; i++)
                for (int j = 0; j < rows[i].Length; j++)
                    ws.Cells[i + 1, j + 1].Value = rows[i][j];
            package.Save();
        }
        return path;
    }

    /// <summary>
    /// Two data rows, 1 a and 2 b, which land in sheet rows 4 and 5.
    /// </summary>
    string MakeSmall() => Make(new object[] { "int", "string" }, new object[] { "编号", "名字" },
        new object[] { "m_I", "m_Str" }, new object[] { 1, "a" }, new object[] { 2, "b" });

    [Fact]
    public void ReadsEveryTypeIntoDataClass()
    {
        // '|' separates items, '||' separates the arrays in list-of-array fields, and ','
        // separates vector parts. Type names are matched regardless of case. The asserts expect "a
        // b" to read as "ab", "是" and "1" to count as true, and "run" to map to E_AniState.Run.
        string path = Make(
            new object[] { "string", "string[]", "List<string>", "float", "float[]", "list<float>", "int", "int[]", "list<int>",
                "list<int[]>", "list<string[]>", "Vector2", "Vector3", "Vector2[]", "List<Vector2[]>", "bool", "bool[]", "list<bool>", "E_AniState" },
            new object[] { "备注" },
            new object[] { "m_Str", "m_StrArr", "m_StrList", "m_F", "m_FArr", "m_FList", "m_I", "m_IArr", "m_IList",
                "m_IArrList", "m_StrArrList", "m_V2", "m_V3", "m_V2Arr", "m_V2ArrList", "m_B", "m_BArr", "m_BList", "m_State" },
            new object[] { "a b", "x|y", "p|q", 1.5, "1.5|2", "3|4.5", 7, "1|2", "3|4", "1|2||3", "a|b||c",
                "1,2", "1,2,3", "1,2|3,4", "1,2||3,4|5,6", "是", "1|false", "true|0", "run" });

        Data_Test d = Assert.Single(ExcelManager.GetExcelAsFullPath<Data_Test>(path));

        Assert.Equal("ab", d.m_Str);
        Assert.Equal(new[] { "x", "y" }, d.m_StrArr);
        Assert.Equal(new[] { "p", "q" }, d.m_StrList);
        Assert.Equal(1.5f, d.m_F);
        Assert.Equal(new[] { 1.5f, 2f }, d.m_FArr);
        Assert.Equal(new[] { 3f, 4.5f }, d.m_FList);
        Assert.Equal(7, d.m_I);
        Assert.Equal(new[] { 1, 2 }, d.m_IArr);
        Assert.Equal(new[] { 3, 4 }, d.m_IList);
        Assert.Equal(new[] { new[] { 1, 2 }, new[] { 3 } }, d.m_IArrList);
        Assert.Equal(new[] { new[] { "a", "b" }, new[] { "c" } }, d.m_StrArrList);
        Assert.Equal(new Vector2(1, 2), d.m_V2);
        Assert.Equal(new Vector3(1, 2, 3), d.m_V3);
        Assert.Equal(new[] { new Vector2(1, 2), new Vector2(3, 4) }, d.m_V2Arr);
        Assert.Equal(new[] { new[] { new Vector2(1, 2) }, new[] { new Vector2(3, 4), new Vector2(5, 6) } }, d.m_V2ArrList);
        Assert.True(d.m_B);
        Assert.Equal(new[] { true, false }, d.m_BArr);
        Assert.Equal(new[] { true, false }, d.m_BList);
        Assert.Equal(E_AniState.Run, d.m_State);
    }

    [Fact]
    public void WrittenRowsReadBack()
    {
        string path = MakeSmall();
        // WriteExcel appends 3 c after the last row. The copy is made afterwards, and writing
        // index 3 from column 0 replaces its first data row (sheet row 4) with 9 z.
        ExcelManager.WriteExcel(path, new[,] { { "3", "c" } });
        string copy = Path.Combine(m_Dir, "Copy.xlsx");
        ExcelManager.WriteExcelAsCopy(path, copy, new[] { "9", "z" }, 3, 0);

        List<Data_Test> rows = ExcelManager.GetExcelAsFullPath<Data_Test>(path);
        Assert.Equal(new[] { "1a", "2b", "3c" }, rows.ConvertAll(r => r.m_I + r.m_Str));
        rows = ExcelManager.GetExcelAsFullPath<Data_Test>(copy);
        Assert.Equal(new[] { "9z", "2b", "3c" }, rows.ConvertAll(r => r.m_I + r.m_Str));
    }

    [Fact]
    public void CreatedWorkbookReadsBack()
    {
        // CreatExcle adds the .xlsx extension itself. The string "5" still parses into the int
        // field.
        string path = Path.Combine(m_Dir, "New");
        ExcelManager.CreatExcle(path, new Dictionary<string, string[,]> { { "Sheet1", new[,] { { "int", "string" }, { "编号", "名字" }, { "m_I", "m_Str" }, { "5", "e" } } } });

        Data_Test d = Assert.Single(ExcelManager.GetExcelAsFullPath<Data_Test>(path + ".xlsx"));
        Assert.Equal("5e", d.m_I + d.m_Str);
    }

    [Fact]
    public void DeletedRowIsGone()
    {
        string path = MakeSmall();
        // Row 4 holds the first data row, 1 a, so only 2 b remains.
        ExcelManager.DeletRowAsExcel(path, 4);

        Data_Test d = Assert.Single(ExcelManager.GetExcelAsFullPath<Data_Test>(path));
        Assert.Equal(2, d.m_I);
    }

    [Fact]
    public void DataConfigHasTheSheetsFields()
    {
        string save = Path.Combine(m_Dir, "Data_Small.cs");
        // The class name comes from the save file's name, Data_Small, and the remark row appears
        // as a ///编号 line.
        ExcelManager.CreatDataConfig(Make(new object[] { "int", "string", "List<int>", "list<string[]>" }, new object[] { "编号" },
            new object[] { "m_I", "m_Str", "m_IList", "m_StrArrList" }), save);

        string code = File.ReadAllText(save);
        Assert.Contains("public class Data_Small", code);
        Assert.Contains("///编号", code);
        Assert.Contains("public int m_I;", code);
        Assert.Contains("public string m_Str;", code);
        Assert.Contains("public List<int> m_IList;", code);
        Assert.Contains("public List<string[]> m_StrArrList;", code);
    }
}
