using MeltaRo;

namespace Diarium;

/// <summary>Localized strings named as properties.</summary>
static class R
{
    public static string Template => Localized.L("Template");
    public static string New_template => Localized.L("New_template");
}
