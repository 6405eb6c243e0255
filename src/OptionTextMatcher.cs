using TMPro;

// Holds the caption that CsvManager's dropdown helpers look for in a dropdown's options.
public class OptionTextMatcher
{
    public string optionText;

    public bool MatchesOptionText(TMP_Dropdown.OptionData option)
    {
        return option.text == optionText;
    }
}
