/*
 * Formats the current local time as a yyyy-MM-dd HH:mm:ss string and checks whether such a stamp
 * is less than 14 seconds old.
 */
using UnityEngine;
using System;

public class LiveDate {

    public static void StringToTime(string dateString) {
       
    }
    public static string GetNowTime() {//获取当前时间
        return string.Format("{0:yyyy-MM-dd HH:mm:ss}", System.DateTime.Now);
    }
    public static bool  BiJiao(string DateTime2)
    {
        bool result=false;
        if (DateTime2 != string.Empty) {
            DateTime DateTime1 = DateTime.Now;
            // Throws FormatException for text not in this exact pattern; an empty string never
            // reaches here and yields false.
            DateTime time2 = System.DateTime.ParseExact(DateTime2, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.CurrentCulture);
            time2 = time2.AddSeconds(14);
            result = DateTime.Compare(DateTime1, time2) < 0;
        }
        return result;

    }
}
