namespace MeltaRo;

/// <summary>
/// Told the colour picked in a colour dialog: the hex string (null for "no colour"), the mode the
/// dialog was opened with, and whether only the pitch-black background switch changed.
/// </summary>
public interface IOnColorSelectedListener
{
    void OnColorSelected(string newColor, string key = null, bool amoledChanged = false);
}
