/*
 * Turns text into doubles, floats, ints and vectors with culture-independent parsing, and logs to
 * the Unity console instead of throwing when parsing fails. Each method writes into a ref argument
 * that the caller supplies. A failed parse leaves that argument untouched, so callers can preset
 * it to a fallback value and read it afterwards. The methods are static, share no state, and can
 * be called in any order without an instance.
 */
using System;
using System.Globalization;
using UnityEngine;

public class Parsers : MonoBehaviour
{
    #region Cleaned Parse Functions
    /// <summary>
    /// InvariantCulture fixes the decimal separator as '.', so "1.5" parses to 1.5 whatever the
    /// machine's locale. NumberStyles.Any also accepts signs, exponents, thousands separators and
    /// surrounding whitespace. For example, " 1,000.5 " gives 1000.5.
    /// </summary>
    public static void parseDouble(string input, ref double result)
    {
		try
		{
			result = double.Parse(input, NumberStyles.Any, CultureInfo.InvariantCulture);
		}
		catch (System.FormatException)
		{
			UnityEngine.Debug.Log("parseDouble. Input was: " + input + " with numCharacters: " + input.Length.ToString() + " --- Double FormatException parsing error.");
		}
		catch (System.OverflowException)
		{
			UnityEngine.Debug.Log("parseDouble. Input was: " + input + " with numCharacters: " + input.Length.ToString() + " --- Double OverflowException parsing error.");
		}
		catch (System.Exception)
		{
			UnityEngine.Debug.Log("parseDouble. Input was: " + input + " with numCharacters: " + input.Length.ToString() + " --- Double Exception parsing error.");
		}
	}

    /// <summary>
    /// All three components are parsed before result is assigned. If any one fails, for example z =
    /// "abc", the whole vector keeps its previous value instead of being partly updated.
    /// </summary>
    public static void parseVector3(string x, string y, string z, ref Vector3 result)
    {
		try
		{
			float xValue = float.Parse(x, NumberStyles.Any, CultureInfo.InvariantCulture);
			float yValue = float.Parse(y, NumberStyles.Any, CultureInfo.InvariantCulture);
			float zValue = float.Parse(z, NumberStyles.Any, CultureInfo.InvariantCulture);
			result = new Vector3(xValue, yValue, zValue);
		}
		catch (System.FormatException)
		{
			UnityEngine.Debug.Log("parseVector3. " + x + ", " + y + ", " + z + ". Float FormatException parsing error");
		}
		catch (System.OverflowException)
		{
			UnityEngine.Debug.Log("parseVector3. " + x + ", " + y + ", " + z + ". Float OverflowException parsing error");
		}
		catch (System.Exception)
		{
			UnityEngine.Debug.Log("parseVector3. " + x + ", " + y + ", " + z + ". Float Exception parsing error");
		}
	}

    /// <summary>
    /// debugString is only appended to the failure log so the failing call site can be identified.
    /// It has no effect on parsing.
    /// </summary>
    public static void parseFloat(string input, ref float result, string debugString)
    {
		try
		{
			result = float.Parse(input, NumberStyles.Any, CultureInfo.InvariantCulture);
		}
		catch (System.FormatException)
		{
			UnityEngine.Debug.Log("parseFloat. Input was: " + input + " with numCharacters: " + input.Length.ToString() + " --- Float FormatException parsing error. Debugstring: " + debugString);
		}
		catch (System.OverflowException)
		{
			UnityEngine.Debug.Log("parseFloat. Input was: " + input + " with numCharacters: " + input.Length.ToString() + " --- Float OverflowException parsing error. Debugstring: " + debugString);
		}
		catch (System.Exception)
		{
			UnityEngine.Debug.Log("parseFloat. Input was: " + input + " with numCharacters: " + input.Length.ToString() + " --- Float Exception parsing error. Debugstring: " + debugString);
		}
	}

    /// <summary>
    /// With showOutput set to false the log is suppressed, but result is still left unchanged on
    /// failure. NumberStyles.Any permits a decimal point, so "3.0" parses to 3.
    /// </summary>
    public static void parseInt(string input, ref int result, bool showOutput = true)
    {
        try
        {
            result = int.Parse(input, NumberStyles.Any, CultureInfo.InvariantCulture);
        }
        catch (System.FormatException)
        {
            if (showOutput) { UnityEngine.Debug.Log("parseInt. " + input + ". Int FormatException parsing error"); }
        }
        catch (System.OverflowException)
        {
            if (showOutput) { UnityEngine.Debug.Log("parseInt. " + input + ". Int OverflowException parsing error"); }
        }
        catch (System.ArgumentNullException)
        {
            if (showOutput) { UnityEngine.Debug.Log("parseInt. " + input + ". Int ArgumentNullException parsing error"); }
        }
        catch (System.ArgumentException)
        {
            if (showOutput) { UnityEngine.Debug.Log("parseInt. " + input + ". Int ArgumentException parsing error"); }
        }
        catch (System.Exception)
        {
            if (showOutput) { UnityEngine.Debug.Log("parseInt. " + input + ". Int Exception parsing error"); }
        }
    }

    /// <summary>
    /// Uses the same all-or-nothing assignment as parseVector3, but keeps double precision for each
    /// component and builds a DoubleVector3.
    /// </summary>
    public static void parseVector3d(string x, string y, string z, ref DoubleVector3 result)
    {
        try
        {
            double xValue = double.Parse(x, NumberStyles.Any, CultureInfo.InvariantCulture);
            double yValue = double.Parse(y, NumberStyles.Any, CultureInfo.InvariantCulture);
            double zValue = double.Parse(z, NumberStyles.Any, CultureInfo.InvariantCulture);
            result = new DoubleVector3(xValue, yValue, zValue);
        }
        catch (System.FormatException)
        {
            UnityEngine.Debug.Log("parseVector3d. " + x + ", " + y + ", " + z + ". Double FormatException parsing error");
        }
        catch (System.OverflowException)
        {
            UnityEngine.Debug.Log("parseVector3d. " + x + ", " + y + ", " + z + ". Double OverflowException parsing error");
        }
        catch (System.Exception)
        {
            UnityEngine.Debug.Log("parseVector3d. " + x + ", " + y + ", " + z + ". Double Exception parsing error");
        }
    }
    #endregion
}
