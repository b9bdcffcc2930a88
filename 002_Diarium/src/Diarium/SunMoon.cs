/*
 * Computes astronomical values for diary entries: the Moon's illuminated fraction for a date, and
 * a localized sunrise and sunset line for an entry's coordinates. Both convert dates with ToDays
 * into days since J2000 and then share low-precision sun helpers for mean anomaly, ecliptic
 * longitude, right ascension and declination. The sun times are turned back into DateTime by
 * FromJulian and then into the entry's time zone.
 */
using MeltaRo;
using System;
using static System.Math;
namespace Diarium;

/// <summary>
/// Sun and moon calculations
/// </summary>
static class SunMoon
{
    const int DayMs = 1000 * 60 * 60 * 24;
    /// <summary>
    /// Degrees-to-radians factor: 180 times Rad gives PI.
    /// </summary>
    const double Rad = Tau / 360;

    // date/time constants and conversions
    const double EarthPerihelion = Rad * 102.9372;  // earth perihelion in radians
    const double EarthObliquity = Rad * 23.4397;  // mean obliquity of the Earth
    const double J0 = 0.0009;
    const double J1970 = 2440588.0;
    const double J2000 = 2451545.0;


    /// <summary>
    /// Calculates the illuminated fraction of the moon: 0 = new moon, 1 = full moon.
    /// </summary>
    public static double GetMoonIlluminationFraction(DateTime date)
    {
        var days = ToDays(date);

        var m = GetEclipticLongitude(GetMeanAnomaly(days));
        var sDec = GetDeclination(m, 0);
        var sRa = GetRightAscension(m, 0);

        var meanLongitude = Rad * (218.316 + 13.176396 * days);
        var meanAnomaly = Rad * (134.963 + 13.064993 * days);
        var fMoonLat = Rad * (93.272 + 13.229350 * days);

        var longitude = meanLongitude + Rad * 6.289 * Sin(meanAnomaly);
        var latitude = Rad * 5.128 * Sin(fMoonLat);
        var distance = 385001 - 20905 * Cos(meanAnomaly);

        var ra = GetRightAscension(longitude, latitude);
        var dec = GetDeclination(longitude, latitude);
        // ac is the angle between sun and moon as seen from Earth, and d is the phase angle
        // derived from ac and the two distances. A d of 0 gives a fraction of 1, and a d of PI
        // gives 0.
        var ac = Acos(Sin(sDec) * Sin(dec) + Cos(sDec) * Cos(dec) * Cos(sRa - ra));
        var d = Atan2(149598000 * Sin(ac), distance - 149598000 * Cos(ac));
        return (1 + Cos(d)) / 2.0;
    }

    public static string? GetSunPhase(DiaryEntry entry, double height = 0)
    {
        var lw = Rad * -entry.Longitude;
        var phi = Rad * entry.Latitude;
        // Lowers the rise/set altitude for an observer above the ground. A height of 100 gives
        // -2.076*10/60, about -0.35 degrees, while the default 0 adds nothing.
        double dh = -2.076 * Sqrt(height) / 60;

        var d = Round(entry.DiaryEntryId.ToDays() - J0 - lw / Tau);

        var n = GetApproxTransit(0, lw, d);
        var m = GetMeanAnomaly(n);
        var l = GetEclipticLongitude(m);
        var dec = GetDeclination(l, 0);
        // j is sunset as a Julian date. When the sun never reaches the rise/set altitude that day,
        // the Acos argument leaves [-1, 1], j becomes NaN and null is returned.
        var j = GetSolarTransitJ(GetApproxTransit(Acos((Sin((-0.833 + dh) * Rad) - Sin(phi) * Sin(dec)) / (Cos(phi) * Cos(dec))), lw, d), m, l);

        if (double.IsNaN(j) || double.IsInfinity(j))
            return null;

        var noon = GetSolarTransitJ(n, m, l);
        string L(string s) => Localized.L(s);
        // Sunrise mirrors sunset around solar noon, at noon - (j - noon).
        string sunrise = TimeZoneInfo.ConvertTime(FromJulian(noon - (j - noon)), WeatherHelper.GetTimezone(entry).Item1).ToShortTimeStringFixed();
        string sunset = TimeZoneInfo.ConvertTime(FromJulian(j), WeatherHelper.GetTimezone(entry).Item1).ToShortTimeStringFixed();

        return $"☀\uFE0F {L("Sunrise")}: {sunrise} {L("Sunset")}: {sunset}";
    }

    static double GetMeanAnomaly(double days) => Rad * (357.5291 + 0.98560028 * days);

    static double GetEclipticLongitude(double m)
    {
        var c = Rad * (1.9148 * Sin(m) + 0.02 * Sin(2 * m) + 0.0003 * Sin(3 * m)); // equation of center
        return m + c + EarthPerihelion + PI;
    }

    static double GetApproxTransit(double ht, double lw, double n) => J0 + (ht + lw) / Tau + n;
    static double GetSolarTransitJ(double ds, double m, double l) => J2000 + ds + 0.0053 * Sin(m) - 0.0069 * Sin(2 * l);

    /// <summary>
    /// A Julian day is shifted by 0.5 and J1970, then scaled by 8.64e7 ms per day from
    /// Tools.UnixEpoch, so j = 2440587.5 gives the epoch itself.
    /// </summary>
    static DateTime FromJulian(this double j) => Tools.UnixEpoch.AddMilliseconds((j + 0.5 - J1970) * 8.64e7);
    /// <summary>
    /// OADate plus 2415018.5 gives the Julian date, so an OADate of 36526.5 yields 36526.5 +
    /// 2415018.5 - J2000 = 0 days.
    /// </summary>
    static double ToDays(this DateTime date) => date.ToUniversalTime().ToOADate() + 2415018.5 - J2000;

    static double GetRightAscension(double longitude, double b) => Atan2(Sin(longitude) * Cos(EarthObliquity) - Tan(b) * Sin(EarthObliquity), Cos(longitude));
    static double GetDeclination(double longitude, double b) => Asin(Sin(b) * Cos(EarthObliquity) + Cos(b) * Sin(EarthObliquity) * Sin(longitude));
}
