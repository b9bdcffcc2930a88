namespace Diarium
{
    /// <summary>
    /// The list kind of editor lines (see ListFormatter): none, numbered (ol) or bulleted (ul).
    /// </summary>
    internal enum ListType
    {
        None = 0,
        Ordered = 1,
        Unordered = 2,
    }
}
