/*
 * Three internal enums of named constants; the first two number members from zero, while the state
 * flags set explicit values starting at 2.
 */
namespace Diarium
{
    internal enum EventIndicatorFlag
    {
        Undefined,
        Transparent,
        Event,
        Selected,
        OtherMonth
    }

    internal enum TextColor
    {
        Undefined,
        Normal,
        OtherMonth,
        Selected,
        TodayThisMonth
    }

    internal enum MonthDayHolderStateFlags
    {
        Undefined = 2,
        HasEvent = 3,
        IsToday = 4,
        IsSelected = 8,
        IsThisMonth = 16
    }
}
