using System;

namespace Diarium;

/// <summary>
/// Content of the autocomplete suggestion
/// </summary>
sealed class AutocompleteSuggestion
{
    /// <summary>
    /// Whitespace-only secondary text counts as no second line, even though the text itself is
    /// kept.
    /// </summary>
    public AutocompleteSuggestion(string main, string? secondary)
    {
        this.mainText = main;
        this.secondaryText = secondary;
        this.hasSecondaryLine = !String.IsNullOrWhiteSpace(secondary);
    }

    /// <summary>
    /// Main line of the suggestion
    /// </summary>
    public string mainText { get; }

    /// <summary>
    /// Additional line of the suggestion
    /// </summary>
    public string? secondaryText { get; }

    /// <summary>
    /// If true, suggestion has a second line of text
    /// </summary>
    public bool hasSecondaryLine { get; }

    /// <summary>
    /// Returns only the main line, which is the text shown when the suggestion is turned into a
    /// string.
    /// </summary>
    public override string ToString() => mainText;
}
