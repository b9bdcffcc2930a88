namespace Diarium;

/// <summary>The lock of the app; the values are the positions in the lock method list of the settings.</summary>
enum LoginMethod
{
    None = 0,
    /// <summary>The default of a fresh install: no lock chosen yet, the same as None (the list shows it at index 0).</summary>
    Unset = None,
    Password = 1,
    Pin = 2,
    Biometric = 3,
}

enum ToastFrequency
{
    Off = 0,
    Daily = 1,
    OnceADate = 2,
    UntilEntered = 3,
}

enum Theme
{
    SystemDefault = 0,
    Dark = 1,
    Light = 2,
}

/// <summary>Preview pictures: none, in the timeline only, or in the timeline and the calendar.</summary>
enum EntryPreviewMode
{
    Off = 0,
    Partial = 1,
    Image = 2,
}

enum AttachmentCompression
{
    Off = 0,
    Low = 1,
    High = 2,
}

enum AddFoundGeotag
{
    Off = 0,
    True = 1,
    False = 2,
}

enum SimpleExport
{
    DOCX = 0,
    TXT = 1,
    HTML = 2,
    JSON = 3,
}
