/*
 * Orders strings in natural order, ignoring case and comparing each run of digits by numeric
 * value, so "file9" sorts before "file10".
 */
using System;
using System.Collections.Generic;

public class NaturalStringComparer : IComparer<string>
{
    public static NaturalStringComparer Instance = new NaturalStringComparer();

    public int Compare(string x, string y)
    {
        // String.Compare places null before any string and treats two nulls as equal.
        if (x == null || y == null)
            return String.Compare(x, y);

        // An empty string sorts before any non-empty one, and two empty strings compare equal.
        if (x == "" || y == "")
            return x.Length.CompareTo(y.Length);

        x = x.ToLower();
        y = y.ToLower();

        int i = 0;
        int j = 0;

        while (i < x.Length && j < y.Length)
        {
            if (Char.IsDigit(x[i]) && Char.IsDigit(y[j]))
            {
                int start1 = i;
                int start2 = j;
                while (i < x.Length && Char.IsDigit(x[i]))
                    i++;
                while (j < y.Length && Char.IsDigit(y[j]))
                    j++;
                string num1 = x.Substring(start1, i - start1).TrimStart('0');
                string num2 = y.Substring(start2, j - start2).TrimStart('0');
                // With leading zeros stripped, a longer digit run is a larger number, so "10"
                // follows "9". Runs of the same length compare digit by digit, and equal runs let
                // the scan continue.
                if (num1.Length != num2.Length) return num1.Length.CompareTo(num2.Length);
                if (num1 != num2) return String.CompareOrdinal(num1, num2);
            }
            else
            {
                if (x[i] != y[j]) return x[i].CompareTo(y[j]);
                i++;
                j++;
            }
        }
        // When every compared part matches, the shorter string comes first, so "a7" sorts before
        // "a07".
        return x.Length.CompareTo(y.Length);
    }
}
