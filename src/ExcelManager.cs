/*
 * Reads .xlsx configuration sheets into a DataSet through ExcelDataReader, and creates or rewrites
 * workbooks through EPPlus. Every reader goes through ReadExcel. The readers assume a sheet layout
 * of three header rows: a type row, a remark row and a field-name row, with data from the fourth
 * row on. GetExcel and GetExcelAsFullPath turn each data row into a new T by matching public field
 * names to the name row and passing the type-row text to SetValue, which converts it. The write
 * methods read the whole source workbook first, delete the target file, then rebuild every sheet
 * cell by cell from the DataSet before saving, so only cell values carry over. CreatDataConfig
 * emits a C# class from the same header rows and uses SetFiledTypeLower for the type names.
 */
using ExcelDataReader;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// 读取配置表
/// </summary>
public static class ExcelManager
{
    /// <summary>
    /// Runs once before the first use of any static member, so the code-page encodings are
    /// registered before ReadExcel creates a reader.
    /// </summary>
    static ExcelManager()
    {
        //.NET上ExcelDataReader首次读取前需注册代码页编码
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
    }

    /// <summary>
    /// Opens the file read-only with FileShare.Read, so other readers may hold it open at the same
    /// time, and loads every sheet into one DataSet. Each sheet becomes a DataTable in workbook
    /// order, and each row's ItemArray holds the raw cell values. Only the OpenXml (.xlsx) format
    /// is read. Both the stream and the reader are disposed when the using blocks exit, after
    /// AsDataSet has copied all the data out.
    /// </summary>
    public static DataSet ReadExcel(string path)
    {
        using (FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read))
        using (IExcelDataReader reader = ExcelReaderFactory.CreateOpenXmlReader(stream))
        {
            return reader.AsDataSet();
        }
    }

    /// <summary>
    /// 以Json格式将Excel内容输出到日志
    /// </summary>
    /// <param name="excelFullPath">Excel完整路径</param>
    /// <param name="sheet">表单的First，由0开始</param>
    public static void Log(string excelFullPath, int sheet = 0)
    {
       
        string fileName = excelFullPath;
        int i, j;
        // A missing file only logs an error and returns; no exception is raised.
        if (!File.Exists(fileName))
        {
            Debug.LogError("路径不存在" + fileName);
            return;
        }
        DataSet dataSet = ReadExcel(fileName);
        // The sheet index is not range-checked here; an index at or beyond the sheet count makes
        // the Tables lookup throw.
        int rows = dataSet.Tables[sheet].Rows.Count;
        int cloumns = dataSet.Tables[sheet].Columns.Count;
        StringBuilder sb = new StringBuilder();
        // The total leaves out the three header rows: a sheet of 10 rows reports total 7.
        sb.Append(string.Format("{{\"total\":{0},\"contents\":[\r\n", rows - 3));
        for (i = 0; i < rows; i++)
        {
            ///前三行是策划备注行， 规定第一行为数据类型 ，第二行为注释，第三行为字段名
            if (i >= 3)
            {
                sb.Append("{");
                // Each data row becomes one object. Its keys come from the name row (index 2), and
                // its values are inserted as raw cell text, without quotes or escaping.
                for (j = 0; j < cloumns; j++)
                {
                    // The last column omits the trailing comma and line break, so the object's
                    // closing brace follows directly.
                    if (j == cloumns-1)
                    {
                        sb.Append(string.Format(@"""{0}"":{1}", dataSet.Tables[sheet].Rows[2].ItemArray[j].ToString(), dataSet.Tables[sheet].Rows[i].ItemArray[j].ToString()));
                    }
                    else
                    {
                        sb.Append(string.Format("\"{0}\":{1},\r\n", dataSet.Tables[sheet].Rows[2].ItemArray[j].ToString(), dataSet.Tables[sheet].Rows[i].ItemArray[j].ToString()));
                    }                  
                }
                // Only the final row omits the comma after its closing brace.
                sb.Append(i == rows - 1 ? "}\r\n" : "},\r\n");
            }
        }
        sb.Append("]}");
        // The text is written through LogError, so it shows at error level in the Unity console.
        Debug.LogError(sb);
    }

    /// <summary>
    /// 读取EXcel配表
    /// </summary>
    /// <typeparam name="T">传入的Class必须有无参构造</typeparam>
    /// <param name="fullPath">配表完整路径</param>
    /// <param name="sheet">表单的First，由0开始</param>
    /// <returns>返回一个类型为T的List集合</returns>
    public static List<T> GetExcelAsFullPath<T>(string fullPath, int sheet = 0) where T : class, new()
    {
        string fileName = fullPath;
        int i, j;
        if (!File.Exists(fileName))
        {
            Debug.LogError("路径不存在" + fileName);
            return null;
        }
        DataSet dataSet = ReadExcel(fileName);
        int rows = dataSet.Tables[sheet].Rows.Count;
        int cloumns = dataSet.Tables[sheet].Columns.Count;


        ///数据类型数组 字段名称数组
        string[] fieldType = new string[cloumns];
        string[] remark = new string[cloumns];
        string[] fieldName = new string[cloumns];
        // The data area leaves out the three header rows. The sheet must have at least three rows;
        // otherwise rows - 3 is negative and the allocation throws.
        string[,] content = new string[rows - 3, cloumns];
        for (i = 0; i < rows; i++)
        {
            for (j = 0; j < cloumns; j++)
            {
                // Every cell is turned into text first; a blank cell holds DBNull, whose ToString
                // is an empty string.
                string t_str = dataSet.Tables[sheet].Rows[i].ItemArray[j].ToString();
                // Every space is removed, not just the ends, so a cell 'a b' becomes 'ab'. Trim
                // then still strips tabs and line breaks at the ends.
                t_str = t_str.Replace(" ", "");
                t_str = t_str.Trim();
                if (i == 0)
                {
                    // Types are lower-cased so that 'Int' and 'INT' both match SetValue's case
                    // labels. This also lower-cases enum type names that reach SetValue's default
                    // branch.
                    fieldType[j] = t_str.ToLower();
                }
                else if (i == 1)
                {
                    remark[j] = t_str;
                }
                else if (i == 2)
                {
                    fieldName[j] = t_str;
                }
                else
                {
                    // Sheet row i lands at content row i - 3; for example, the fourth sheet row
                    // (index 3) is content row 0.
                    content[i - 3, j] = t_str;
                }
            }

        }
        List<T> list = new List<T>();
        for (i = 0; i < rows - 3; i++)
        {
            // Each data row gets a fresh instance through the new() constraint, so fields that
            // have no matching column keep their default values.
            T data = Activator.CreateInstance<T>();
            // GetFields with no flags returns public fields only, static ones included; properties
            // are never matched.
            FieldInfo[] fields = typeof(T).GetFields();//反射出属性
            foreach (var item in fields)//遍历属性，看看与配置表是否匹配
            {
                // Matching is by exact, case-sensitive name. If the name row holds a name twice,
                // the break makes the first such column win.
                for (int l = 0; l < fieldName.Length; l++)
                {
                    if (item.Name == fieldName[l])
                    {
                        // The file name without its extension is passed only so that SetValue can
                        // name the table in its error message.
                        SetValue(data, fieldType[l], item, content[i, l],Path.GetFileNameWithoutExtension(fullPath));
                        break;
                    }
                }
            }
            list.Add(data);
        }
        return list;
    }
    /// <summary>
    /// 读取EXcel配表
    /// </summary>
    /// <typeparam name="T">传入的Class必须有无参构造</typeparam>
    /// <param name="excelName">配表名字</param>
    /// <param name="sheet">表单的First，由0开始</param>
    /// <returns>返回一个类型为T的List集合</returns>
    public static List<T> GetExcel<T>(string excelName,int sheet = 0) where T : class,new()
    {
        // The path is fixed under Application.dataPath (the project's Assets folder in the
        // editor), so excelName must include the extension, such as 'Item.xlsx'.
        string fileName = Application.dataPath + "/Editor/GameEditor/Excel/" + excelName;
        int i, j;
        if (!File.Exists(fileName))
        {
            Debug.LogError("路径不存在"+fileName);
            return null;
        }
        DataSet dataSet = ReadExcel(fileName);
        int rows = dataSet.Tables[sheet].Rows.Count;
        int cloumns = dataSet.Tables[sheet].Columns.Count;
    

        ///数据类型数组 字段名称数组
        string[] fieldType = new string[cloumns];
        string[] remark = new string[cloumns];
        string[] fieldName = new string[cloumns];
        // From here on, parsing and mapping follow GetExcelAsFullPath step for step, including the
        // three-row minimum.
        string[,] content = new string[rows - 3, cloumns];
        for (i = 0; i < rows; i++)
        {
            for (j = 0; j < cloumns; j++)
            {
                string t_str = dataSet.Tables[sheet].Rows[i].ItemArray[j].ToString();
                t_str = t_str.Replace(" ", "");
                t_str = t_str.Trim();
                if (i == 0)
                {
                    fieldType[j] = t_str.ToLower();
                }
                else if (i == 1)
                {
                    remark[j] = t_str;
                }
                else if (i == 2)
                {
                    fieldName[j] = t_str;
                }
                else
                {
                    content[i - 3, j] = t_str;
                }
            }

        }
        List<T> list = new List<T>();
        for (i = 0; i < rows - 3; i++)
        {
            T data = Activator.CreateInstance<T>();
            FieldInfo[] fields = typeof(T).GetFields();//反射出属性
            foreach (var item in fields)//遍历属性，看看与配置表是否匹配
            {
                for (int l = 0; l < fieldName.Length; l++)
                {
                    if (item.Name == fieldName[l])
                    {
                        // excelName is passed as given, so error messages here show the extension.
                        SetValue(data, fieldType[l], item, content[i, l], excelName);
                        break;
                    }
                }
            }
            list.Add(data);
        }
        return list;
    }

    /// <summary>
    /// Returns each data row as raw strings, one list per row in column order, with no type
    /// conversion. The header rows are read but not returned.
    /// </summary>
    public static List<string>[] GetExcelStr(string excelName, int sheet = 0)
    {

        string fileName = Application.dataPath + "/Editor/GameEditor/Excel/" + excelName;
        int i, j;
        if (!File.Exists(fileName))
        {
            Debug.LogError("路径不存在" + fileName);
            return null;
        }
        DataSet dataSet = ReadExcel(fileName);
        int rows = dataSet.Tables[sheet].Rows.Count;
        int cloumns = dataSet.Tables[sheet].Columns.Count;

        // One list per data row; as with GetExcel, the sheet needs at least three rows.
        List<string>[] contents = new List<string>[rows - 3];

        ///数据类型数组 字段名称数组
        string[] fieldType = new string[cloumns];
        string[] remark = new string[cloumns];
        string[] fieldName = new string[cloumns];

        // The lists are created up front because the cell loop below appends to them with Add.
        for (int k = 0; k < contents.Length; k++)
        {
            contents[k] = new List<string>();
        }
        for (i = 0; i < rows; i++)
        {
            for (j = 0; j < cloumns; j++)
            {
                string t_str = dataSet.Tables[sheet].Rows[i].ItemArray[j].ToString();
                t_str = t_str.Replace(" ", "");
                t_str = t_str.Trim();
                if (i == 0)
                {
                    fieldType[j] = t_str.ToLower();
                }
                else if (i == 1)
                {
                    remark[j] = t_str;
                }
                else if (i == 2)
                {
                    fieldName[j] = t_str;
                }
                else
                {
                    // Cell text has its spaces removed as in GetExcel, so a cell '1 | 2' is stored
                    // as '1|2'.
                    contents[i - 3].Add(t_str);
                }
            }

        }
        return contents;
    }
    /// <summary>
    /// 根据Excel的类型去获取对应的值并赋值到指定的类型
    /// </summary>
    /// <param name="t">任意类型的实例</param>
    /// <param name="type">value的类型</param>
    /// <param name="f">反射中字段信息类</param>
    /// <param name="value">value</param>
    public static void SetValue(object t,string type,FieldInfo f,string value,string fileName)
    {
        // Dispatches on the lower-cased type text from the sheet's first row. Arrays and lists
        // split items on '|'; nested lists first split groups on '||'; vectors split components on
        // ','. FieldInfo.SetValue throws ArgumentException when the built value does not fit the
        // field's declared type.
        switch (type)
        {
            case "string":
                f.SetValue(t, value);
                break;
            case "string[]":
                // An empty cell gives null rather than an empty array.
                if (string.IsNullOrEmpty(value))
                {
                    f.SetValue(t, null);
                }
                else
                {
                    // Split always yields at least one item, so any non-empty cell gives an array;
                    // 'a|b' gives {"a","b"}.
                    string[] t_s_array = value.Split('|');
                    f.SetValue(t, t_s_array.Length == 0 ? null : t_s_array);
                }
                break;
            case "list<string>":

                // There is no empty-cell check here, so an empty cell becomes a list holding one
                // empty string.
                List<string> t_s_list = new List<string>(value.Split('|'));
                f.SetValue(t, t_s_list.Count == 0 ? null : t_s_list);
                break;
            case "float":
                float t_f_s_t = 0;
                // Parsing uses the current culture's number format. TryParse sets its out value to
                // 0 on failure, so text that does not parse stores 0.
                if (float.TryParse(value, out t_f_s_t))
                {
                    f.SetValue(t, t_f_s_t);
                }
                else
                {
                    f.SetValue(t, t_f_s_t);
                }
                break;
            case "float[]":
                if (string.IsNullOrEmpty(value))
                {
                    f.SetValue(t, null);
                }
                else
                {
                    float temp_f = 0;
                    // An item that fails to parse stores 0, because TryParse reset temp_f:
                    // '1.5|x|2' gives {1.5, 0, 2}.
                    string[] float_strs = value.Split('|');
                    float[] real_float = new float[float_strs.Length];
                    for (int i = 0; i < real_float.Length; i++)
                    {
                        if (float.TryParse(float_strs[i], out temp_f))
                        {
                            real_float[i] = temp_f;
                        }
                        else
                        {
                            real_float[i] = temp_f;
                        }
                    }
                    f.SetValue(t, real_float.Length == 0 ? null : real_float);
                }
                break;
            case "list<float>":
                float temp_f_l = 0;
                // Unlike float[], an empty cell is not turned into null; it splits into one empty
                // item and gives a list holding a single 0.
                string[] float_strs_l = value.Split('|');
                float[] real_float_l = new float[float_strs_l.Length];
                for (int i = 0; i < real_float_l.Length; i++)
                {
                    if (float.TryParse(float_strs_l[i], out temp_f_l))
                    {
                        real_float_l[i] = temp_f_l;
                    }
                    else
                    {
                        real_float_l[i] = temp_f_l;
                    }
                }
                f.SetValue(t, new List<float>(real_float_l).Count == 0 ? null : new List<float>(real_float_l));
                break;
            case "int":
                int t_s_i = 0;
                // Text that is not an in-range integer, such as '3.5' or '99999999999', stores 0.
                if (int.TryParse(value, out t_s_i))
                {
                    f.SetValue(t, t_s_i);
                }
                else
                {
                    f.SetValue(t, 0);
                }
                break;
            case "int[]":
                // The catch only logs which table and field failed, then rethrows the same
                // exception, so the whole load still stops.
                try
                {

                    if (string.IsNullOrEmpty(value.Trim()))
                    {
                        f.SetValue(t, null);
                    }
                    else
                    {
                        int temp_i = 0;
                        // '4|x|6' gives {4, 0, 6}; the trimmed text is split, so outer whitespace
                        // does not reach the last item.
                        string[] int_strs = value.Trim().Split('|');
                        int[] real_int = new int[int_strs.Length];
                        for (int i = 0; i < real_int.Length; i++)
                        {
                            if (int.TryParse(int_strs[i], out temp_i))
                            {
                                real_int[i] = temp_i;
                            }
                            else
                            {
                                real_int[i] = temp_i;
                            }
                        }
                        f.SetValue(t, real_int.Length == 0 ? null : real_int);
                    }
                }
                catch (Exception)
                {
                    Debug.LogError("表"+ fileName + "中字段" + f.Name + "类型与实例类型不符");
                    throw;
                }
                break;
            case "list<int>":
                int temp_i_l = 0;
                // As with list<float>, an empty cell gives a list holding a single 0.
                string[] int_strs_l = value.Split('|');
                int[] real_int_l = new int[int_strs_l.Length];
                for (int i = 0; i < real_int_l.Length; i++)
                {
                    if (int.TryParse(int_strs_l[i], out temp_i_l))
                    {
                        real_int_l[i] = temp_i_l;
                    }
                    else
                    {
                        real_int_l[i] = temp_i_l;
                    }
                }
                f.SetValue(t, new List<int>(real_int_l).Count == 0 ? null : new List<int>(real_int_l));
                break;
            case "list<int[]>":
                int temp_i_list = 0;
                // Groups are split on '||' and empty groups are dropped, so '1|2||3' gives two
                // arrays, {1,2} and {3}. An empty cell, or one holding only '||', gives null.
                string[] array1 = value.Split(new string[] {"||"}, StringSplitOptions.RemoveEmptyEntries);
                if (array1.Length == 0)
                {
                    f.SetValue(t, null);
                    break;
                }
                var temp_list  = new List<int[]>();
                for (int i = 0; i < array1.Length; i++)
                {
                    // Items inside a group split on a single '|'; an item that fails to parse
                    // becomes 0.
                    string[] element = array1[i].Split('|');
                    int[] real_int_list = new int[element.Length];
                    for (int j = 0; j < real_int_list.Length; j++)
                    {
                        if (int.TryParse(element[j], out temp_i_list))
                        {
                            real_int_list[j] = temp_i_list;
                        }
                        else
                        {
                            real_int_list[j] = temp_i_list;
                        }
                    }

                    temp_list.Add(real_int_list);
                }
                f.SetValue(t,temp_list);
                break;
            case "list<string[]>":
                // Uses the same grouping as list<int[]> but keeps the item text as it is: 'a|b||c'
                // gives {"a","b"} and {"c"}.
                string[] array = value.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
                if (array.Length == 0)
                {
                    f.SetValue(t, null);
                    break;
                }
                var temp_list_str = new List<string[]>();
                for (int i = 0; i < array.Length; i++)
                {
                    string[] element = array[i].Split('|');
                    var real_str = new string[element.Length];
                    for (int j = 0; j < real_str.Length; j++)
                    {
                        real_str[j] = element[j];
                    }
                    temp_list_str.Add(real_str);
                }
                f.SetValue(t, temp_list_str);
                break;
            case "vector2":
                // An empty cell gives Vector2.zero rather than null, since Vector2 is a struct.
                Vector2 vec2 = Vector2.zero;
                if (string.IsNullOrEmpty(value))
                {
                    f.SetValue(t, vec2);
                }
                else
                {
                    float t_x_vec2 = 0;
                    float t_y_vec2 = 0;
                    // '1.5,2' gives (1.5, 2). A missing or unparsable component stays 0, and
                    // components after the second are ignored.
                    string[] arr = value.Split(',');
                    if (float.TryParse(arr[0],out t_x_vec2))
                    {
                        vec2.x = t_x_vec2;
                    }
                    // The length check keeps a one-number cell like '3' from indexing past the
                    // array; it gives (3, 0).
                    if (arr.Length > 1 && float.TryParse(arr[1], out t_y_vec2))
                    {
                        vec2.y = t_y_vec2;
                    }
                    f.SetValue(t, vec2);
                }
                break;
            case "vector3":
                Vector3 vect3 = Vector3.zero;
                if (string.IsNullOrEmpty(value))
                {
                    f.SetValue(t, vect3);
                }
                else
                {
                    float t_x_vect3 = 0;
                    float t_y_vect3 = 0;
                    float t_z_vect3 = 0;
                    // Same rules as vector2 with a third component: '1,2' gives (1, 2, 0).
                    string[] arr = value.Split(',');
                    if (float.TryParse(arr[0], out t_x_vect3))
                    {
                        vect3.x = t_x_vect3;
                    }
                    if (arr.Length > 1 && float.TryParse(arr[1], out t_y_vect3))
                    {
                        vect3.y = t_y_vect3;
                    }
                    if (arr.Length > 2 && float.TryParse(arr[2], out t_z_vect3))
                    {
                        vect3.z = t_z_vect3;
                    }
                    f.SetValue(t, vect3);
                }
                break;
            case "vector2[]":
                float temp_vec_pos = 0;
                // Points are separated by '|' and their components by ',': '1,2|3,4' gives
                // {(1,2),(3,4)}. An empty cell splits into one empty point, so it gives {(0,0)}.
                string[] vecs = value.Split('|');
                if (vecs.Length == 0)
                {
                    f.SetValue(t, null);
                    break;
                }
                Vector2[] vecs2 = new Vector2[vecs.Length];
                float temp_x = 0;
                float temp_y = 0;
                for (int i = 0; i < vecs.Length; i++)
                {
                   
                    string[] vecss2s = vecs[i].Split(',');
                    // A point with other than exactly two components, such as '5' or '1,2,3',
                    // becomes (0,0) instead of being read in part.
                    if (vecss2s.Length == 2)
                    {
                        if (float.TryParse(vecss2s[0], out temp_vec_pos))
                        {
                            temp_x = temp_vec_pos;
                        }
                        else
                        {
                            // The explicit zero keeps a bad component from carrying over the
                            // previous point's value, because temp_x is shared across points.
                            temp_x = 0;
                        }
                        if (float.TryParse(vecss2s[1], out temp_vec_pos))
                        {
                            temp_y = temp_vec_pos;
                        }
                        else
                        {
                            temp_y = 0;
                        }
                        vecs2[i] = new Vector2(temp_x, temp_y);
                    }
                    else
                    {
                        vecs2[i] = Vector2.zero;
                    }
                }

                f.SetValue(t, vecs2);
                break;
            case "list<vector2[]>":
                // Groups split on '||' (empty ones dropped), points on '|', and components on ','.
                // '1,2|3,4||5,6' gives {(1,2),(3,4)} and {(5,6)}.
                string[] arrays = value.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
                var v_lsit_vec2 = new List<Vector2[]>();

                float temp_vec2lists_as_pos = 0;
                // An empty cell, or one holding only separators, gives null.
                if (arrays .Length == 0)
                {
                    f.SetValue(t, null);
                    break;
                }
                for (int j = 0; j < arrays.Length; j++)
                {
                    string[] element = arrays[j].Split('|');
                    var real_vec2 = new Vector2[element.Length];
                    float temp_x1 = 0;
                    float temp_y1 = 0;
                    for (int l = 0; l < element.Length; l++)
                    {
                        string[] vecss2s = element[l].Split(',');
                        if (vecss2s.Length == 2)
                        {
                            if (float.TryParse(vecss2s[0], out temp_vec2lists_as_pos))
                            {
                                temp_x1 = temp_vec2lists_as_pos;
                            }
                            else
                            {
                                temp_x1 = 0;
                            }
                            if (float.TryParse(vecss2s[1], out temp_vec2lists_as_pos))
                            {
                                temp_y1 = temp_vec2lists_as_pos;
                            }
                            else
                            {
                                temp_y1 = 0;
                            }
                            real_vec2[l] = new Vector2(temp_x1, temp_y1);
                        }
                        else
                        {
                            real_vec2[l] = Vector2.zero;
                        }
                    }
                    v_lsit_vec2.Add(real_vec2);
                }
                f.SetValue(t, v_lsit_vec2);
                break;
            case "bool":

                // The value is lower-cased and trimmed so that 'TRUE' and ' True ' match. True is
                // 'true', '1' or the listed word; everything else, an empty cell included, stores
                // false.
                value = value.ToLower().Trim();
                if (value.Equals("true") || value.Equals("1") || value.Equals("是"))
                {
                    f.SetValue(t, true);
                }
                else if (value.Equals("false") || value.Equals("0") || value.Equals("否"))
                {
                    f.SetValue(t, false);
                }
                else
                {
                    f.SetValue(t, false);
                }
                break;
            case "bool[]":
                value = value.ToLower().Trim();
                // '1|0|x' gives {true, false, false}; an empty cell gives a one-element {false}
                // array.
                string[] bool_strs = value.Split('|');
                bool[] bool_lists_ = new bool[bool_strs.Length];
                for (int i = 0; i < bool_lists_.Length; i++)
                {
                    if (bool_strs[i].Equals("true") || bool_strs[i].Equals("1") || bool_strs[i].Equals("是"))
                    {
                        bool_lists_[i] = true;
                       
                    }
                    else if (bool_strs[i].Equals("false") || bool_strs[i].Equals("0") || bool_strs[i].Equals("否"))
                    {
                        bool_lists_[i] = false;
                    }
                    else
                    {
                        bool_lists_[i] = false;
                    }
                }
                f.SetValue(t, bool_lists_.Length == 0 ? null : bool_lists_);
                break;
            case "list<bool>":
                value = value.ToLower().Trim();
                // Uses the same item parsing as bool[], then copies the result into a List<bool>;
                // an empty cell gives a list holding one false.
                string[] bool_str = value.Split('|');
                bool[] bool_list = new bool[bool_str.Length];
                for (int i = 0; i < bool_list.Length; i++)
                {
                    if (bool_str[i].Equals("true") || bool_str[i].Equals("1") || bool_str[i].Equals("是"))
                    {
                        bool_list[i] = true;
                     
                    }
                    else if (bool_str[i].Equals("false") || bool_str[i].Equals("0") || bool_str[i].Equals("否"))
                    {
                        bool_list[i] = false;
                        
                    }
                    else
                    {
                        bool_list[i] = false;
                    }
                }
                f.SetValue(t, new List<bool>(bool_list).Count == 0 ? null : new List<bool>(bool_list));
                break;

            default:
                // Type names starting with 'e_' are read as enum types. The callers lower-cased
                // the type text, so Type.GetType is asked to ignore case, and it throws if no type
                // matches. Without an assembly-qualified name, it searches only the calling
                // assembly and the core library.
                if(type.StartsWith("e_")) {
                    Type enumType = Type.GetType(type, true, true);
                    // Enum.Parse ignores case here. It throws on an empty cell or an unknown
                    // member name, and it accepts numeric text such as '2' as the underlying
                    // value.
                    f.SetValue(t, Enum.Parse(enumType, value, true));
                }
                else
                {
                    // Any other unmatched type only logs an error and leaves the field as it was.
                    Debug.LogError(type + "不存在这个字段的解析");
                }
                break;
        }
    }
    /// <summary>
    /// Creates one worksheet per dictionary entry, named by the key. Each array element goes to its
    /// matching cell, so element [0,0] lands in A1. Each written cell gets font size 10, a fixed
    /// font name and a thin border.
    /// </summary>
    public static void CreatExcle(string writePath, Dictionary<string, string[,]> Cell)
    {
        // '.xlsx' is appended to writePath. If that file already exists, the package loads it, and
        // adding a sheet whose name is already there throws.
        using (var package = new ExcelPackage(new FileInfo($"{writePath}.xlsx")))
        {
            foreach (var sheet in Cell)
            {
                ExcelWorksheet excelWorksheet = package.Workbook.Worksheets.Add(sheet.Key);
                for (int i = 0; i < sheet.Value.GetLength(0); i++)
                {
                    for (int j = 0; j < sheet.Value.GetLength(1); j++)
                    {
                        // EPPlus cells are 1-based, hence the +1 on both indices.
                        excelWorksheet.Cells[i + 1, j + 1].Value = sheet.Value[i,j];
                        excelWorksheet.Cells[i + 1, j + 1].Style.Font.Size = 10;
                        excelWorksheet.Cells[i + 1, j + 1].Style.Font.Name = "宋体";
                        excelWorksheet.Cells[i + 1, j + 1].Style.Border.BorderAround(ExcelBorderStyle.Thin);

                    }
                }
            }
            package.Save();
        }


    }
    /// <summary>
    /// 写入Excel
    /// </summary>
    /// <param name="excelFullPath">Excel完整路径</param>
    /// <param name="Cell">写入的字段</param>
    /// <param name="sheet">表单的First，由0开始</param>
    public static void WriteExcel(string excelFullPath, string[,] Cell, int sheet = 0)
    {
        // Appends Cell's rows below the existing rows of the chosen sheet and rewrites the file at
        // the same path.
        FileInfo excelFile = new FileInfo(excelFullPath);
        //判断Excel文件在不在
        if (!excelFile.Exists)
        {
            Debug.LogError("这个EXCLE不存在");
            return;
        }
        //数组寸y
        int WLength = Cell.GetLength(0);
        //数组寸x
        int HLength = Cell.GetLength(1);

        // The whole workbook is read into memory before anything is deleted. If the sheet check
        // below fails, the method returns with the file untouched.
        DataSet rEXCLE = ReadExcel(excelFullPath);
        //目标Excel表单数
        int excel_SheetCount = rEXCLE.Tables.Count;
        //判断Sheet在不在
        if (rEXCLE.Tables.Count <= sheet)
        {
            Debug.LogError("这个Sheet不存在！！");
            return;

        }
        // Deleting first makes the package start from an empty workbook instead of loading the old
        // file, so each sheet is rebuilt from the DataSet in its original order.
        excelFile.Delete();
        using (var package = new ExcelPackage(excelFile))
        {
            for (int e_sheet = 0; e_sheet < excel_SheetCount; e_sheet++)
            {
                //目标Excel Sheet的行数
                int excel_RowsLength = rEXCLE.Tables[e_sheet].Rows.Count;
                //目标Excel Sheet的列数
                int excel_ColumnsLength = rEXCLE.Tables[e_sheet].Columns.Count;

                // Sheet names come from each DataTable's TableName, which ExcelDataReader fills
                // from the source sheet names.
                ExcelWorksheet excelWorksheet = package.Workbook.Worksheets.Add(rEXCLE.Tables[e_sheet].TableName);
                for (int excel_Rows = 0; excel_Rows < excel_RowsLength; excel_Rows++)
                {
                    for (int excel_column = 0; excel_column < excel_ColumnsLength; excel_column++)
                    {
                        //写入到新数组中  对应表格行数右移一位
                        excelWorksheet.Cells[excel_Rows + 1, excel_column + 1].Value = rEXCLE.Tables[e_sheet].Rows[excel_Rows].ItemArray[excel_column];
                    }
                }
                //判断该目标表单与需要在哪个表单写入数据的表单一致
                if (e_sheet == sheet)
                {

                    for (int c_Y = 0; c_Y < WLength; c_Y++)
                    {
                        for (int c_X = 0; c_X < HLength; c_X++)
                        {
                            // New rows start right after the last existing row: with 10 existing
                            // rows, Cell[0,*] goes to sheet row 11 (1-based), the first empty row.
                            excelWorksheet.Cells[c_Y + 1 + excel_RowsLength, c_X + 1].Value = Cell[c_Y, c_X];
                        }
                    }
                }

            }
            package.Save();
        }
    }
    /// <summary>
    /// 复制写入Excel
    /// </summary>
    /// <param name="copyFullPath">需要复制的Excel完整路径</param>
    /// <param name="saveFullPath">新文件的完整路径</param>
    /// <param name="Cell">写入的字段</param>
    /// <param name="sheet">表单的First，由0开始</param>
    public static void WriteExcelAsCopy(string copyFullPath, string saveFullPath, string[,] Cell, int sheet = 0)
    {
        //判断Excel文件在不在
        if (!new FileInfo(copyFullPath).Exists)
        {
            Debug.LogError("这个EXCLE不存在");
            return;
        }
        // Same rebuild as WriteExcel, but it reads copyFullPath and saves to saveFullPath, so the
        // source changes only if both paths name the same file.
        DataSet rEXCLE = ReadExcel(copyFullPath);
        //目标Excel表单数
        int excel_SheetCount = rEXCLE.Tables.Count;
        //判断Sheet在不在
        if (rEXCLE.Tables.Count <= sheet)
        {
            Debug.LogError("这个Sheet不存在！！");
            return;

        }
        FileInfo newExcelFile = new FileInfo(saveFullPath);
        // FileInfo.Delete does not throw when the file is absent, so a brand-new target path
        // works. Deleting makes the package start empty.
        newExcelFile.Delete();
        using (var package = new ExcelPackage(newExcelFile))
        {
            for (int e_sheet = 0; e_sheet < excel_SheetCount; e_sheet++)
            {
                //目标Excel Sheet的行数
                int excel_RowsLength = rEXCLE.Tables[e_sheet].Rows.Count;
                //目标Excel Sheet的列数
                int excel_ColumnsLength = rEXCLE.Tables[e_sheet].Columns.Count;

                ExcelWorksheet excelWorksheet = package.Workbook.Worksheets.Add(rEXCLE.Tables[e_sheet].TableName);
                for (int excel_Rows = 0; excel_Rows < excel_RowsLength; excel_Rows++)
                {
                    for (int excel_column = 0; excel_column < excel_ColumnsLength; excel_column++)
                    {
                        //写入到新数组中  对应表格行数右移一位
                        excelWorksheet.Cells[excel_Rows + 1, excel_column + 1].Value = rEXCLE.Tables[e_sheet].Rows[excel_Rows].ItemArray[excel_column];
                    }
                }
                //判断该目标表单与需要在哪个表单写入数据的表单一致
                if (e_sheet == sheet)
                {
                    // Cell's full width is written, even past the sheet's existing column count.
                    for (int c_Y = 0; c_Y < Cell.GetLength(0); c_Y++)
                    {
                        for (int c_X = 0; c_X < Cell.GetLength(1); c_X++)
                        {
                            excelWorksheet.Cells[c_Y + 1 + excel_RowsLength, c_X + 1].Value = Cell[c_Y, c_X];
                        }
                    }
                }

            }
            package.Save();
        }
    }
    /// <summary>
    /// 复制写入Excel
    /// </summary>
    /// <param name="copyFullPath">需要复制的Excel完整路径</param>
    /// <param name="saveFullPath">新文件的完整路径</param>
    /// <param name="Cell">写入的字段</param>
    /// <param name="sheet">表单的First，由0开始</param>
    public static void WriteExcelAsCopy(string copyFullPath, string saveFullPath, string[] Cell, int sheet = 0)
    {
        //判断Excel文件在不在
        if (!new FileInfo(copyFullPath).Exists)
        {
            Debug.LogError("这个EXCLE不存在"+ copyFullPath);
            return;
        }
        // Writes a single row after the last existing row of the chosen sheet.
        DataSet rEXCLE = ReadExcel(copyFullPath);
        //目标Excel表单数
        int excel_SheetCount = rEXCLE.Tables.Count;
        //判断Sheet在不在
        if (rEXCLE.Tables.Count <= sheet)
        {
            Debug.LogError("这个Sheet不存在！！");
            return;

        }
        FileInfo newExcelFile = new FileInfo(saveFullPath);
        newExcelFile.Delete();
        using (var package = new ExcelPackage(newExcelFile))
        {
            for (int e_sheet = 0; e_sheet < excel_SheetCount; e_sheet++)
            {
                //目标Excel Sheet的行数
                int excel_RowsLength = rEXCLE.Tables[e_sheet].Rows.Count;
                //目标Excel Sheet的列数
                int excel_ColumnsLength = rEXCLE.Tables[e_sheet].Columns.Count;

                ExcelWorksheet excelWorksheet = package.Workbook.Worksheets.Add(rEXCLE.Tables[e_sheet].TableName);
                for (int excel_Rows = 0; excel_Rows < excel_RowsLength; excel_Rows++)
                {
                    for (int excel_column = 0; excel_column < excel_ColumnsLength; excel_column++)
                    {
                        //写入到新数组中  对应表格行数右移一位
                        excelWorksheet.Cells[excel_Rows + 1, excel_column + 1].Value = rEXCLE.Tables[e_sheet].Rows[excel_Rows].ItemArray[excel_column];
                    }
                }
                //判断该目标表单与需要在哪个表单写入数据的表单一致
                if (e_sheet == sheet)
                {
                    // Writes only as many values as the sheet has columns: with 4 columns and 6
                    // values, the last 2 are dropped; with fewer values, the remaining cells stay
                    // empty.
                    for (int c_X = 0; c_X < excel_ColumnsLength && c_X < Cell.Length; c_X++)
                    {
                        excelWorksheet.Cells[1 + excel_RowsLength, c_X + 1].Value = Cell[c_X];
                    }
                }

            }
            package.Save();
        }
    }
    /// <summary>
    /// 写入EXcel 可选已知存在的Excel的Cell
    /// </summary>
    /// <param name="copyFullPath">需要复制的Excel完整路径</param>
    /// <param name="saveFullPath">新文件的完整路径</param>
    /// <param name="Cell">写入的字段</param>
    /// <param name="writeRow">写入的行</param>
    /// <param name="sheet">表单的First，由0开始</param>
    public static void WriteExcelAsCopy(string copyFullPath, string saveFullPath, string[] Cell, int writeRow, int sheet = 0)
    {
        //判断Excel文件在不在
        if (!new FileInfo(copyFullPath).Exists)
        {
            Debug.LogError("这个EXCLE不存在");
            return;
        }
        // Replaces one existing row instead of appending a new one.
        DataSet rEXCLE = ReadExcel(copyFullPath);
        //目标Excel表单数
        int excel_SheetCount = rEXCLE.Tables.Count;
        //判断Sheet在不在
        if (rEXCLE.Tables.Count <= sheet)
        {
            Debug.LogError("这个Sheet不存在！！");
            return;

        }
        FileInfo newExcelFile = new FileInfo(saveFullPath);
        newExcelFile.Delete();
        using (var package = new ExcelPackage(newExcelFile))
        {
            for (int e_sheet = 0; e_sheet < excel_SheetCount; e_sheet++)
            {
                //目标Excel Sheet的行数
                int excel_RowsLength = rEXCLE.Tables[e_sheet].Rows.Count;
                //目标Excel Sheet的列数
                int excel_ColumnsLength = rEXCLE.Tables[e_sheet].Columns.Count;

                ExcelWorksheet excelWorksheet = package.Workbook.Worksheets.Add(rEXCLE.Tables[e_sheet].TableName);
                for (int excel_Rows = 0; excel_Rows < excel_RowsLength; excel_Rows++)
                {
                    if (e_sheet == sheet)
                    {
                        for (int excel_column = 0; excel_column < excel_ColumnsLength; excel_column++)
                        {
                            // writeRow is 0-based in the DataSet, so writeRow 0 replaces the type
                            // row and writeRow 3 replaces the first data row. Cells past
                            // Cell.Length keep their old values, and a writeRow past the last row
                            // changes nothing.
                            if (excel_Rows == writeRow && excel_column < Cell.Length)
                            {
                                excelWorksheet.Cells[excel_Rows + 1, excel_column + 1].Value = Cell[excel_column];
                            }
                            else
                            {
                                //写入到新数组中  对应表格行数右移一位
                                excelWorksheet.Cells[excel_Rows + 1, excel_column + 1].Value = rEXCLE.Tables[e_sheet].Rows[excel_Rows].ItemArray[excel_column];
                            }
                        }
                    }
                    else
                    {
                        for (int excel_column = 0; excel_column < excel_ColumnsLength; excel_column++)
                        {
                            //写入到新数组中  对应表格行数右移一位
                            excelWorksheet.Cells[excel_Rows + 1, excel_column + 1].Value = rEXCLE.Tables[e_sheet].Rows[excel_Rows].ItemArray[excel_column];
                        }
                    }

                }

            }
            package.Save();
        }
    }
    /// <summary>
    /// 删除Excel的某一行
    /// </summary>
    /// <param name="excelFullPath">原Excel完整路径</param>
    /// <param name="row">需要删除的行</param>
    /// <param name="sheet">表单的First，由0开始</param>
    public static void DeletRowAsExcel(string excelFullPath, int row, int sheet = 0)
    {

        FileInfo excelFile = new FileInfo(excelFullPath);
        //判断Excel文件在不在
        if (!excelFile.Exists)
        {
            Debug.LogError("这个EXCLE不存在");
            return;
        }


        // Reads the workbook before the original file is deleted, then writes the result back to
        // the same path.
        DataSet rEXCLE = ReadExcel(excelFullPath);
        //目标Excel表单数
        int excel_SheetCount = rEXCLE.Tables.Count;

        //判断Sheet在不在
        if (rEXCLE.Tables.Count <= sheet)
        {
            Debug.LogError("这个Sheet不存在！！");
            return;

        }
        excelFile.Delete();
        // newRows counts the rows actually written in the current sheet.
        int newRows = 0;
        using (var package = new ExcelPackage(excelFile))
        {
            for (int e_sheet = 0; e_sheet < excel_SheetCount; e_sheet++)
            {
                // Reset per sheet so that each sheet starts writing at row 1.
                newRows = 0;
                //目标Excel Sheet的行数
                int excel_RowsLength = rEXCLE.Tables[e_sheet].Rows.Count;

                //目标Excel Sheet的列数
                int excel_ColumnsLength = rEXCLE.Tables[e_sheet].Columns.Count;

                ExcelWorksheet excelWorksheet = package.Workbook.Worksheets.Add(rEXCLE.Tables[e_sheet].TableName);
                for (int excel_Rows = 0; excel_Rows < excel_RowsLength; excel_Rows++)
                {
                    // row is 1-based here, unlike writeRow above: row 1 drops the first sheet row.
                    // Later rows move up by one because newRows does not advance for the skipped
                    // row. A row of 0, or one past the end, removes nothing.
                    if (excel_Rows == row - 1 && e_sheet == sheet)
                    {
                        // The skipped row's number is only logged.
                        Debug.Log(row);

                    }
                    else
                    {
                        for (int excel_column = 0; excel_column < excel_ColumnsLength; excel_column++)
                        {
                            //写入到新数组中  对应表格行数右移一位
                            excelWorksheet.Cells[newRows + 1, excel_column + 1].Value = rEXCLE.Tables[e_sheet].Rows[excel_Rows].ItemArray[excel_column];
                        }
                        newRows++;
                    }

                }

            }
            package.Save();
        }
    }
    public static void ExcelToJson(string excelFullPath, string saveFullPath, int sheet = 0)
    {
        int i, j;
        string fileName = excelFullPath;
        if (!File.Exists(fileName))
        {
            Debug.LogError("路径不存在" + fileName);
            return;
        }

        DataSet dataSet = ReadExcel(fileName);
        int rows = dataSet.Tables[sheet].Rows.Count;
        int cloumns = dataSet.Tables[sheet].Columns.Count;
        StringBuilder sb = new StringBuilder();
        // Any existing output file is removed before the new one is created.
        if (File.Exists(saveFullPath))
        {
            File.Delete(saveFullPath);
        }
        // File.CreateText writes UTF-8, and the writer is disposed when the using block exits.
        using (StreamWriter sw = File.CreateText(saveFullPath))
        {
            for (i = 0; i < rows; i++)
            {
                ///前三行是策划备注行， 规定第一行为数据类型 ，第二行为注释，第三行为字段名
                if (i >= 3)
                {
                    sb.Append("{");
                    for (j = 0; j < cloumns; j++)
                    {

                        if (j == cloumns - 1)
                        {
                            // Keys join the raw type row and the name row with '~', so type 'int'
                            // and name 'id' give "int~id". Values are raw cell text, and no space
                            // removal or lower-casing is applied.
                            sb.Append(string.Format(@"""{0}~{1}"":{2}", dataSet.Tables[sheet].Rows[0].ItemArray[j].ToString(), dataSet.Tables[sheet].Rows[2].ItemArray[j].ToString(), dataSet.Tables[sheet].Rows[i].ItemArray[j].ToString()));
                        }
                        else
                        {
                            // Pairs inside one row object are separated by ';' and a line break,
                            // and row objects by ','. Unlike Log, no enclosing array or total is
                            // written.
                            sb.Append(string.Format("\"{0}~{1}\":{2};\r\n", dataSet.Tables[sheet].Rows[0].ItemArray[j].ToString(), dataSet.Tables[sheet].Rows[2].ItemArray[j].ToString(), dataSet.Tables[sheet].Rows[i].ItemArray[j].ToString()));
                        }
                    }
                    sb.Append(i == rows - 1 ? "}\r\n" : "},\r\n");
                }
            }
            // The whole text is built in memory and written in one call.
            sw.WriteLine(sb.ToString());
            sw.Flush();
            sw.Close();
        }
    }

    /// <summary>
    /// 将Excel表生成成Data类
    /// </summary>
    /// <param name="excelFullPath">表格路径</param>
    /// <param name="saveFullPath">Data类文件的保存路径，类名取自文件名</param>
    public static void CreatDataConfig(string excelFullPath, string saveFullPath, int sheet = 0)
    {
        // Generates C# source for a class with one public field per column. Each field's doc
        // comment comes from the remark row, its type from the type row through SetFiledTypeLower,
        // and its name from the name row.
        int j;
        string fileName = excelFullPath;
        if (!File.Exists(fileName))
        {
            Debug.LogError("路径不存在" + fileName);
            return;
        }

        DataSet dataSet = ReadExcel(fileName);
        // Only the first three rows are read, so the data rows do not affect the output.
        int cloumns = dataSet.Tables[sheet].Columns.Count;
        StringBuilder sb = new StringBuilder();
        if (File.Exists(saveFullPath))
        {
            File.Delete(saveFullPath);
        }
        using (StreamWriter sw = File.CreateText(saveFullPath))
        {

            sb.Append("using System.Collections;\r\n");
            sb.Append("using System.Collections.Generic;\r\n");
            sb.Append("using UnityEngine;\r\n");
            sb.Append("\r\n");
            sb.Append("\r\n");
            // The class name is the save file's name without its extension: saving to
            // 'ItemData.cs' gives 'public class ItemData'.
            sb.Append("public class " + Path.GetFileNameWithoutExtension(saveFullPath) + "\r\n");
            sb.Append("{\r\n");
            // The leading tab indents the first field; each field's format string ends with a line
            // break and a tab that indent the next one.
            sb.Append("\t");
            for (j = 0; j < cloumns; j++)
            {
                // Header text is used without the space removal GetExcel applies, so the generated
                // field names match the loader's name row only when those cells contain no spaces.
                sb.Append(string.Format("/// <summary>\r\n\t///{0}\r\n\t///<summary>\r\n\tpublic {1} {2};\r\n\t", dataSet.Tables[sheet].Rows[1].ItemArray[j].ToString(), SetFiledTypeLower(dataSet.Tables[sheet].Rows[0].ItemArray[j].ToString()), dataSet.Tables[sheet].Rows[2].ItemArray[j].ToString()));

            }
            sb.Append("\r\n");
            sb.Append("}");
            sw.WriteLine(sb.ToString());
            sw.Flush();
            sw.Close();
        }

    }
    /// <summary>
    /// 将配表中的类型名转换为Data类中的类型名
    /// </summary>
    private static string SetFiledTypeLower(string name)
    {
        // Maps sheet type text to C# type names. Unity vector types are capitalised, enum names
        // get special casing, and everything else is lower-cased with 'list<' turned into 'List<';
        // for example, 'List<INT>' becomes 'List<int>'.
        switch (name.ToLower())
        {
            case "vector2":
                return "Vector2";
            case "vector2[]":
                return "Vector2[]";
            case "list<vector2[]>":
                return "List<Vector2[]>";
            case "vector3":
                return "Vector3";
            case "vector3[]":
                return "Vector3[]";
            case "list<vector3[]>":
                return "List<Vector3[]>";
            default:
                // Only names that start with a capital 'E' and contain 'E_' take this path. The
                // check runs on the original text, so 'e_color' falls through to the else branch
                // and stays lower-case.
                if (name.Contains("E_") && name[0] == 'E')
                {
                    // The characters at indexes 0 and 2 are upper-cased and the rest lower-cased:
                    // 'E_COLOR' becomes 'E_Color', and 'E_myType' becomes 'E_Mytype'.
                    string ts = "";
                    for (int i = 0; i < name.Length; i++)
                    {
                        if (i == 0)
                        {
                            ts += name[i].ToString().ToUpper();
                        }
                        else if (i == 2)
                        {
                            ts += name[i].ToString().ToUpper();
                        }
                        else
                            ts += name.ToLower()[i].ToString();

                    }
                    return ts;

                }
                else
                {
                    // Names such as 'INT[]' become 'int[]', and 'String' becomes 'string'.
                    return name.ToLower().Replace("list<", "List<");
                }
        }

    }
}
