/*
 * Converts lists of ints, lists of strings and 3D point collections to and from comma-separated
 * text, and compares two lists item by item. Lists are joined with commas and no trailing
 * separator. Points are written as "X Y Z" in invariant culture and joined with commas. String
 * items must not contain commas, because they would split apart when read back, and an empty list
 * and a list holding one empty string both give "".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Windows.Media.Media3D;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    public class StringListOperation
    {
        public static string ConvertListToString(List<int> dataList)
        {
            // Null and empty lists both give ""; for example, [3,7] gives "3,7".
            string sRet = "";
            if (dataList != null)
            {
                for (int i = 0; i < dataList.Count; i++)
                {
                    if (i == dataList.Count - 1)
                    {
                        sRet += dataList[i].ToString();
                    }
                    else
                    {
                        sRet += dataList[i].ToString() + ",";
                    }
                }
            }
            return sRet;
        }

        public static string ConvertListToString(List<string> strList)
        {
            string sRet = "";
            if (strList != null)
            {
                for (int i = 0; i < strList.Count; i++)
                {
                    if (i == strList.Count - 1)
                    {
                        sRet += strList[i];
                    }
                    else
                    {
                        sRet += strList[i] + ",";
                    }
                }
            }
            return sRet;
        }

        public static List<string> ConvertStringToList(string str)
        {
            List<string> strList = new List<string>();
            // Null or empty text gives an empty list. Otherwise every piece is kept, so "a,,b"
            // gives three items with an empty middle one.
            if (string.IsNullOrEmpty(str))
            {
                return strList;
            }
            string[] sArray = str.Split(',');
            foreach (string s in sArray)
            {
                strList.Add(s);
            }
            return strList;
        }

        public static List<int> ConvertStringToIntList(string str)
        {
            List<int> intList = new List<int>();
            foreach (string s in ConvertStringToList(str))
            {
                int _int = 0;
                // Pieces that fail int.TryParse are skipped; for example, "4, 5,z" gives [4,5].
                if (int.TryParse(s, out _int))
                {
                    intList.Add(_int);
                }
            }
            return intList;
        }


        public static bool CompareTwoListEqual(List<int> list1, List<int> list2)
        {
            // Both lists must be non-null. They are equal only with the same count and the same
            // value at each index, so order matters.
            if (list1.Count != list2.Count)
            {
                return false;
            }
            for (int i = 0; i < list1.Count; i++)
            {
                if (list1[i] != list2[i])
                {
                    return false;
                }
            }
            return true;
        }

        public static bool CompareTwoListEqual(List<string> list1, List<string> list2)
        {
            if (list1.Count != list2.Count)
            {
                return false;
            }
            for (int i = 0; i < list1.Count; i++)
            {
                // Strings are compared with ==, so by content and case-sensitively.
                if (list1[i] != list2[i])
                {
                    return false;
                }
            }
            return true;
        }

        public static string ConvertPoint3DCollToString(Point3DCollection pt3DColl)
        {
            string sRet = "";
            for (int i = 0; i < pt3DColl.Count; i++)
            {
                // Invariant culture keeps the decimal point a dot, so commas only ever separate
                // points. For example, (1.5,2,3) and (0,0,1) give "1.5 2 3,0 0 1".
                sRet += pt3DColl[i].X.ToString(CultureInfo.InvariantCulture) + " ";
                sRet += pt3DColl[i].Y.ToString(CultureInfo.InvariantCulture) + " ";
                if (i == pt3DColl.Count - 1)
                {
                    sRet += pt3DColl[i].Z.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    sRet += pt3DColl[i].Z.ToString(CultureInfo.InvariantCulture) + ",";
                }
            }
            return sRet;
        }

        public static Point3DCollection ConvertStringToPoint3DColl(string str)
        {
            Point3DCollection point3DColl = new Point3DCollection();
            string[] sArray = str.Split(',');
            foreach (string s in sArray)
            {
                string[] sOneVector = s.Split(' ');
                // str must not be null. A piece must split into exactly three space-separated
                // parts, and anything else, such as extra spaces, is skipped. A non-number among
                // three parts throws from double.Parse.
                if (sOneVector.Count() == 3)
                {
                    Point3D pt3D = new Point3D();
                    pt3D.X = double.Parse(sOneVector[0], CultureInfo.InvariantCulture);
                    pt3D.Y = double.Parse(sOneVector[1], CultureInfo.InvariantCulture);
                    pt3D.Z = double.Parse(sOneVector[2], CultureInfo.InvariantCulture);
                    point3DColl.Add(pt3D);
                }
            }
            return point3DColl;
        }
    
    }
}
