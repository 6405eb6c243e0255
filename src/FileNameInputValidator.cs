/*
 * Blocks path-reserved characters and tab in TextMeshPro input, inserting any other typed
 * character at the caret.
 */
using System.Linq;
using TMPro;

public class FileNameInputValidator : TMP_InputValidator
{
    public override char Validate(ref string text, ref int pos, char ch)
    {
        // Returning zero with text and pos untouched drops the keystroke.
        if("<>:\"/\\|?*\t".Contains(ch)) return (char)0;
        text = text.Insert(pos, ch.ToString());
        // Moves the caret past the inserted character.
        pos++;
        return ch;
    }
}
