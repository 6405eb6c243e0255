/*
 * Copies a latitude, longitude and altitude, passed in as floats, into three text input fields so
 * the values show as editable text. Every public method has the same body: it converts each float
 * with ToString and assigns it to the matching field, latitude first, then longitude, then
 * altitude. The methods share no state except the three field references, which must be assigned
 * before any of them is called. No method reads the fields back, checks a range or keeps the
 * numbers, so the text shown is the only record of the last call.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DataUpdater : MonoBehaviour
{
    /// <summary>
    /// Receives the latitude text. If this reference is unassigned, every setter throws on its
    /// first assignment, before any field changes.
    /// </summary>
    public TMP_InputField inputGpsLat;
    /// <summary>
    /// Receives the longitude text, which is written second in each method. If this reference is
    /// missing, the latitude field has already been updated when the call fails.
    /// </summary>
    public TMP_InputField inputGpsLong;
    /// <summary>
    /// Receives the altitude text, which is written last. If the longitude write fails, this field
    /// keeps showing its previous value.
    /// </summary>
    public TMP_InputField inputGpsAlt;

    /// <summary>
    /// Replaces the text of all three fields with the given numbers. No value is clamped or
    /// validated, so a latitude of 200 or a NaN argument is written as "200" or "NaN".
    /// </summary>
    public void SetGpsPosition01(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        // float.ToString() with no arguments uses the current culture. For example, 12.5f appears
        // as "12.5" where the decimal separator is a period and as "12,5" where it is a comma, so
        // parsing this text back to 12.5 needs the same culture.
        inputGpsLat.text = latitudeValue.ToString();
        // The longitude uses the same formatting, and a negative value keeps its sign. For
        // example, -3.7f becomes "-3.7" under a period-separator culture.
        inputGpsLong.text = longitudeValue.ToString();
        // Altitude is written in whatever unit the caller passed. Nothing here converts it or
        // rounds it beyond the default float formatting, so 1234.56f keeps its fractional digits
        // in the text.
        inputGpsAlt.text = altitudeValue.ToString();
    }

    /// <summary>
    /// Same effect as SetGpsPosition01. Calling any of the numbered setters with the same arguments
    /// leaves the three fields with identical text.
    /// </summary>
    public void SetGpsPosition02(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition03(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition04(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition05(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition06(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition07(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition08(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition09(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    /// <summary>
    /// A second call overwrites rather than appends. After SetGpsPosition10(1, 2, 3) followed by
    /// SetGpsPosition10(4, 5, 6), the fields show "4", "5" and "6".
    /// </summary>
    public void SetGpsPosition10(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition11(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition12(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition13(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition14(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition15(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition16(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition17(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition18(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition19(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition20(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition21(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition22(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition23(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    /// <summary>
    /// Despite the different name, this writes the fields exactly as the numbered setters do, with
    /// no extra handling of the values.
    /// </summary>
    public void UseGpsData(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    /// <summary>
    /// 0f is formatted as "0", not "0.0", so the length of the text in each field varies with the
    /// value passed.
    /// </summary>
    public void SetGpsPosition24(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition25(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition26(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition27(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition28(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition29(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition30(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition31(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition32(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition33(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition34(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition35(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition36(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition37(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition38(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition39(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    /// <summary>
    /// Unity calls Start once before the first frame update. The body is empty, so the fields keep
    /// whatever text they already had until a setter runs.
    /// </summary>
    private void Start()
    {
    
    }

    /// <summary>
    /// Values are formatted at the moment of the call, so a culture change between two calls can
    /// make the same number appear with different separators.
    /// </summary>
    public void SetGpsPosition40(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    public void SetGpsPosition41(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }

    /// <summary>
    /// Each assignment replaces the whole text of its field, so any text a user typed into the
    /// field before the call is lost.
    /// </summary>
    public void SetGpsPosition42(float latitudeValue, float longitudeValue, float altitudeValue)
    {
        inputGpsLat.text = latitudeValue.ToString();
        inputGpsLong.text = longitudeValue.ToString();
        inputGpsAlt.text = altitudeValue.ToString();
    }
}
