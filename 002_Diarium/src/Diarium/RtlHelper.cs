/*
 * Finds the base direction of text from its first strongly directional character. Each IsRtl
 * overload walks a string or a StringBuilder from a start position and joins each valid surrogate
 * pair into one code point. It then asks IsStrongLtr and, failing that, IsStrongRtl about that
 * code point. The first code point either table accepts ends the scan, giving false for
 * left-to-right or true for right-to-left. Characters neither table accepts, such as spaces and
 * digits, are passed over, and a scan that finds none returns null. The class keeps no state, so
 * calls are independent and may come in any order.
 */
using System;
using System.Text;

namespace Diarium
{
    /// <summary>
    /// Holds only static members and no fields, so nothing is shared or cached between calls and no
    /// instance is needed.
    /// </summary>
    public class RtlHelper
    {
        /**
         * Returns whether the string initially comprises LTR characters (false) or RTL characters (true).
         * When found neither LTR nor RTL characters, returns null.
         */

        public static bool? IsRtl(String s)
        {
            // The loop moves i forward at its bottom rather than in the header, because a
            // surrogate pair uses two chars and anything else uses one. A null s throws when
            // s.Length is read. An empty s skips the loop and returns null.
            for (int i = 0; i < s.Length;)
            {
                // This combines a surrogate pair at i into one code point, so supplementary-plane
                // letters (above 0xFFFF) are tested as themselves rather than as halves.
                // A surrogate that is not part of a valid pair is classified by its raw char value,
                // as in the StringBuilder overload.
                int c = Char.IsSurrogatePair(s, i) ? Char.ConvertToUtf32(s, i) : s[i];
                // The LTR and RTL lists share no code point, so testing LTR first does not bias
                // the result: the first character found in either list decides. For example, in "
                // 42 x" the space and the digits fall below both lists' lower bounds and are
                // skipped, and the letter x makes the method return false.
                if (IsStrongLtr(c))
                {
                    // False describes only the first strong code point. Mixed text whose first
                    // strong character is LTR reports false however much RTL text follows.
                    return false;
                }
                // Reached only when c is not strong LTR. Characters outside both lists fall
                // through to the step below, and the scan goes on.
                if (IsStrongRtl(c))
                {
                    return true;
                }
                // Steps by 2 only when a valid pair starts at i, matching the ConvertToUtf32
                // choice above, so i always lands at the start of a code point. A pair needs a
                // char at i + 1, so this step never carries i past s.Length. The pair test is
                // repeated here so the two decisions always agree.
                i += Char.IsSurrogatePair(s, i) ? 2 : 1;
            }
            // Null means no strong character was found: the string was empty, or it held only
            // characters outside both lists, such as whitespace, digits and punctuation.
            return null;
        }

        /**
         * Returns whether the character sequence, starting at the given start, initially comprises LTR characters (false) or RTL characters (true).
         * When found neither LTR nor RTL characters, returns null.
         */

        public static bool? IsRtl(StringBuilder sb, int start)
        {
            /*
             * The condition to ensure that the high-surrogate character be not the last character of the character sequence.
             * Avoids reading outside the bounds of the sequence.
             */
            int index = sb.Length - 1;

            // Scans from start rather than from 0, so a caller can test the direction of a later
            // part of the builder. A start at or past sb.Length skips the loop and yields null. So
            // does an empty builder, for which index is -1. Unlike the string overload, i advances
            // in the loop header, and the pair branch adds its own extra step.
            for (int i = start; i < sb.Length; i++)
            {
                // Reads one UTF-16 unit. It becomes the code point unless it opens a valid
                // surrogate pair.
                char c = sb[i];
                // Set on every path of the branches below before it is read.
                int codePoint;

                // Any surrogate, high or low, enters this branch, but only when it is not the last
                // unit. A surrogate in the last position goes to the outer else and is tested by
                // its raw value, which keeps sb[i + 1] from reading past the end.
                if (Char.IsSurrogate(c) && i != index)
                {
                    // Within bounds because i is below index here, so i + 1 is at most sb.Length -
                    // 1.
                    char c2 = sb[i + 1];
                    // Only a high unit followed by a low unit forms a pair. A low surrogate first,
                    // or a high surrogate followed by any other unit, goes to the else branch.
                    if (Char.IsHighSurrogate(c) && Char.IsLowSurrogate(c2))
                    {
                        // Combines the halves as (high - 0xD800) * 0x400 + (low - 0xDC00) +
                        // 0x10000. For example, 0xD800 then 0xDC00 gives 0x10000, which
                        // IsStrongLtr accepts, so the method returns false. 0xD802 then 0xDC00
                        // gives 0x800 + 0x10000 = 0x10800, which IsStrongRtl accepts, so it
                        // returns true.
                        codePoint = Char.ConvertToUtf32(c, c2);
                        // Skips the low half here. Together with the loop's own i++, the next pass
                        // starts just after the pair, so the low half is never tested on its own.
                        i++;
                    }
                    else
                    {
                        // An unpaired surrogate is judged by its own value and uses up only one
                        // unit, so the unit after it still gets its own test on the next pass.
                        codePoint = c;
                    }
                }
                else
                {
                    // Every non-surrogate unit, and a surrogate in the last position, is used as
                    // it stands, widened from char to int.
                    codePoint = c;
                }
                // Same decision order as the string overload: LTR is checked first, then RTL, and
                // the first match returns.
                if (IsStrongLtr(codePoint))
                {
                    return false;
                }
                if (IsStrongRtl(codePoint))
                {
                    return true;
                }
            }
            // Reached when the scan from start to the end found no strong character. Characters
            // before start are never looked at, even if they are strong.
            return null;
        }

        /// <summary>
        /// Tests membership in a fixed list of single values and inclusive ranges of code points,
        /// returning true on the first match. The entries run in ascending order and do not
        /// overlap, so their order changes only how soon a match is found, not the answer.
        /// </summary>
        private static bool IsStrongRtl(int c)
        {
            // 0x05BE and 0x1EEBB are the smallest and largest values in the list below, so this
            // guard rejects everything outside the list at once. A value such as 0x41, or any
            // negative int, returns false after one comparison.
            if (c < 0x05BE || c > 0x1EEBB) return false;
            // Lone values are tested with ==, and runs with an inclusive range. The values between
            // these singles, 0x05BF, 0x05C1 and 0x05C2, match no entry and return false.
            if (c == 0x05BE) return true;
            if (c == 0x05C0) return true;
            if (c == 0x05C3) return true;
            if (c == 0x05C6) return true;
            // Both ends of each range are inclusive: 0x05D0 and 0x05F4 return true. 0x05F5 misses
            // this range, and since no later entry covers it, it ends at the final return false.
            if (0x05D0 <= c && c <= 0x05F4) return true;
            if (c == 0x0608) return true;        // ARABIC RAY
            if (c == 0x060B) return true;
            if (c == 0x060D) return true;
            if (0x061B <= c && c <= 0x064A) return true;
            if (0x066D <= c && c <= 0x066F) return true;
            if (0x0671 <= c && c <= 0x06D5) return true;
            if (0x06E5 <= c && c <= 0x06E6) return true;
            if (0x06EE <= c && c <= 0x06EF) return true;
            if (0x06FA <= c && c <= 0x0710) return true;
            if (0x0712 <= c && c <= 0x072F) return true;
            if (0x074D <= c && c <= 0x07A5) return true;
            if (0x07B1 <= c && c <= 0x07EA) return true;
            if (c == 0x07F4) return true;
            if (c == 0x07F5) return true;
            if (c == 0x07FA) return true;
            if (0x07FE <= c && c <= 0x0815) return true;
            if (c == 0x081A) return true;
            if (c == 0x0824) return true;
            if (c == 0x0828) return true;
            if (0x0830 <= c && c <= 0x0858) return true;
            if (0x085E <= c && c <= 0x088E) return true;
            if (0x08A0 <= c && c <= 0x08C9) return true;
            if (c == 0x200F) return true;       // RLM
            if (c == 0x202B) return true;       // RLE
            if (c == 0x202E) return true;       // RLO
            if (c == 0x2067) return true;       // RLI
            if (c == 0xFB1D) return true;       // HEBREW LETTER YOD WITH HIRIQ
            if (0xFB1F <= c && c <= 0xFB28) return true;
            if (0xFB2A <= c && c <= 0xFD3D) return true;
            if (0xFD50 <= c && c <= 0xFDC7) return true;
            if (0xFDF0 <= c && c <= 0xFDFC) return true;
            if (0xFE70 <= c && c <= 0xFEFC) return true;
            // Values above 0xFFFF reach here only as a code point built from a surrogate pair.
            // Both IsRtl overloads pass the full code point, so these checks see one value per
            // supplementary character, never its halves.
            if (0x10800 <= c && c <= 0x1091B) return true;
            if (0x10920 <= c && c <= 0x10A00) return true;
            if (0x10A10 <= c && c <= 0x10A35) return true;
            if (0x10A40 <= c && c <= 0x10AE4) return true;
            if (0x10AEB <= c && c <= 0x10B35) return true;
            if (0x10B40 <= c && c <= 0x10D23) return true;
            if (0x10E80 <= c && c <= 0x10EA9) return true;
            if (0x10EAD <= c && c <= 0x10EB1) return true;
            if (0x10F00 <= c && c <= 0x10F45) return true;
            if (0x10F51 <= c && c <= 0x10F81) return true;
            if (0x10F86 <= c && c <= 0x10FF6) return true;
            if (0x1E800 <= c && c <= 0x1E8CF) return true;
            if (0x1E900 <= c && c <= 0x1E943) return true;
            // This last range ends at 0x1EEBB, the upper bound in the guard at the top. The guard
            // and the list must change together if the list grows, or new entries above the bound
            // will never be reached.
            if (0x1E94B <= c && c <= 0x1EEBB) return true;
            // Values inside the guard bounds that fall in a gap between entries land here. For
            // example, 0x0711 passes the guard but lies between 0x0710 and 0x0712 and matches
            // nothing.
            return false;
        }

        /// <summary>
        /// Uses the same scheme as IsStrongRtl with a longer list: single values and inclusive
        /// ranges, where the first match returns true and anything else reaches the final false. No
        /// entry here also appears in the RTL list.
        /// </summary>
        private static bool IsStrongLtr(int c)
        {
            // 65 and 0x323AF are the lowest and highest values in the list, so anything outside
            // them is rejected at once. This covers every code point below 65 and any negative
            // int, so digits and spaces return false on this line.
            if (c < 65 | c > 0x323AF) return false;
            // The first two ranges are given in decimal. The values from 91 to 96, between them,
            // match no entry and return false.
            if (65 <= c && c <= 90) return true;
            if (97 <= c && c <= 122) return true;
            if (c == 0xAA) return true;
            if (c == 0xB5) return true;
            if (c == 0xBA) return true;
            if (0x000000C0 <= c && c <= 0x000000D6) return true;
            if (0x000000D8 <= c && c <= 0x000000F6) return true;
            if (0x000000F8 <= c && c <= 0x000002B8) return true;
            if (0x000002BB <= c && c <= 0x000002C1) return true;
            if (0x000002D0 <= c && c <= 0x000002D1) return true;
            if (0x000002E0 <= c && c <= 0x000002E4) return true;
            if (c == 0x000002EE) return true;
            if (0x00000370 <= c && c <= 0x00000373) return true;
            if (0x00000376 <= c && c <= 0x0000037D) return true;
            if (c == 0x0000037F) return true;
            if (c == 0x00000386) return true;
            if (0x00000388 <= c && c <= 0x000003F5) return true;
            if (0x000003F7 <= c && c <= 0x00000482) return true;
            if (0x0000048A <= c && c <= 0x00000589) return true;
            if (0x00000903 <= c && c <= 0x00000939) return true;
            if (c == 0x0000093B) return true;
            if (0x0000093D <= c && c <= 0x00000940) return true;
            if (0x00000949 <= c && c <= 0x0000094C) return true;
            if (0x0000094E <= c && c <= 0x00000950) return true;
            if (0x00000958 <= c && c <= 0x00000961) return true;
            if (0x00000964 <= c && c <= 0x00000980) return true;
            if (0x00000982 <= c && c <= 0x000009B9) return true;
            if (0x000009BD <= c && c <= 0x000009C0) return true;
            if (0x000009C7 <= c && c <= 0x000009CC) return true;
            if (0x000009CE <= c && c <= 0x000009E1) return true;
            if (0x000009E6 <= c && c <= 0x000009F1) return true;
            if (0x000009F4 <= c && c <= 0x000009FA) return true;
            if (0x000009FC <= c && c <= 0x000009FD) return true;
            if (0x00000A03 <= c && c <= 0x00000A39) return true;
            if (0x00000A3E <= c && c <= 0x00000A40) return true;
            if (0x00000A59 <= c && c <= 0x00000A6F) return true;
            if (0x00000A72 <= c && c <= 0x00000A74) return true;
            if (c == 0x00000A76) return true;
            if (0x00000A83 <= c && c <= 0x00000AB9) return true;
            if (0x00000ABD <= c && c <= 0x00000AC0) return true;
            if (0x00000AC9 <= c && c <= 0x00000ACC) return true;
            if (0x00000AD0 <= c && c <= 0x00000AE1) return true;
            if (0x00000AE6 <= c && c <= 0x00000AF0) return true;
            // A range whose two ends are equal, as here, matches exactly one value and behaves
            // like the == checks elsewhere in the list.
            if (0x00000AF9 <= c && c <= 0x00000AF9) return true;
            if (0x00000B02 <= c && c <= 0x00000B39) return true;
            if (0x00000B3D <= c && c <= 0x00000B3E) return true;
            if (c == 0x00000B40) return true;
            if (0x00000B47 <= c && c <= 0x00000B4C) return true;
            if (0x00000B57 <= c && c <= 0x00000B61) return true;
            if (0x00000B66 <= c && c <= 0x00000B77) return true;
            if (0x00000B83 <= c && c <= 0x00000BBF) return true;
            if (0x00000BC1 <= c && c <= 0x00000BCC) return true;
            if (0x00000BD0 <= c && c <= 0x00000BF2) return true;
            if (0x00000C01 <= c && c <= 0x00000C03) return true;
            if (0x00000C05 <= c && c <= 0x00000C39) return true;
            if (c == 0x00000C3D) return true;
            if (0x00000C41 <= c && c <= 0x00000C44) return true;
            if (0x00000C58 <= c && c <= 0x00000C61) return true;
            if (0x00000C66 <= c && c <= 0x00000C77) return true;
            if (0x00000C7F <= c && c <= 0x00000C80) return true;
            if (0x00000C82 <= c && c <= 0x00000CB9) return true;
            if (0x00000CBD <= c && c <= 0x00000CCB) return true;
            if (0x00000CD5 <= c && c <= 0x00000CE1) return true;
            if (0x00000CE6 <= c && c <= 0x00000CF3) return true;
            if (0x00000D02 <= c && c <= 0x00000D3A) return true;
            if (0x00000D3D <= c && c <= 0x00000D40) return true;
            if (0x00000D46 <= c && c <= 0x00000D4C) return true;
            if (0x00000D4E <= c && c <= 0x00000D61) return true;
            if (0x00000D66 <= c && c <= 0x00000D7F) return true;
            if (0x00000D82 <= c && c <= 0x00000DC6) return true;
            if (0x00000DCF <= c && c <= 0x00000DD1) return true;
            if (0x00000DD8 <= c && c <= 0x00000E30) return true;
            if (0x00000E32 <= c && c <= 0x00000E33) return true;
            if (0x00000E40 <= c && c <= 0x00000E46) return true;
            if (0x00000E4F <= c && c <= 0x00000EB0) return true;
            if (0x00000EB2 <= c && c <= 0x00000EB3) return true;
            if (0x00000EBD <= c && c <= 0x00000EC6) return true;
            if (0x00000ED0 <= c && c <= 0x00000F17) return true;
            if (0x00000F1A <= c && c <= 0x00000F34) return true;
            if (c == 0x00000F36) return true;
            if (c == 0x00000F38) return true;
            if (0x00000F3E <= c && c <= 0x00000F6C) return true;
            if (c == 0x00000F7F) return true;
            if (c == 0x00000F85) return true;
            if (0x00000F88 <= c && c <= 0x00000F8C) return true;
            if (0x00000FBE <= c && c <= 0x00000FC5) return true;
            if (0x00000FC7 <= c && c <= 0x0000102C) return true;
            if (c == 0x00001031) return true;
            if (c == 0x00001038) return true;
            if (0x0000103B <= c && c <= 0x0000103C) return true;
            if (0x0000103F <= c && c <= 0x00001057) return true;
            if (0x0000105A <= c && c <= 0x0000105D) return true;
            if (0x00001061 <= c && c <= 0x00001070) return true;
            if (0x00001075 <= c && c <= 0x00001081) return true;
            if (0x00001083 <= c && c <= 0x00001084) return true;
            if (0x00001087 <= c && c <= 0x0000108C) return true;
            if (0x0000108E <= c && c <= 0x0000109C) return true;
            if (0x0000109E <= c && c <= 0x0000135A) return true;
            if (0x00001360 <= c && c <= 0x0000138F) return true;
            if (0x000013A0 <= c && c <= 0x000013FD) return true;
            if (0x00001401 <= c && c <= 0x0000167F) return true;
            if (0x00001681 <= c && c <= 0x0000169A) return true;
            if (0x000016A0 <= c && c <= 0x00001711) return true;
            if (0x00001715 <= c && c <= 0x00001731) return true;
            if (0x00001734 <= c && c <= 0x00001751) return true;
            if (0x00001760 <= c && c <= 0x00001770) return true;
            if (0x00001780 <= c && c <= 0x000017B3) return true;
            if (c == 0x000017B6) return true;
            if (0x000017BE <= c && c <= 0x000017C5) return true;
            if (0x000017C7 <= c && c <= 0x000017C8) return true;
            if (0x000017D4 <= c && c <= 0x000017DA) return true;
            if (c == 0x000017DC) return true;
            if (0x000017E0 <= c && c <= 0x000017E9) return true;
            if (0x00001810 <= c && c <= 0x00001884) return true;
            if (0x00001887 <= c && c <= 0x000018A8) return true;
            if (0x000018AA <= c && c <= 0x0000191E) return true;
            if (0x00001923 <= c && c <= 0x00001926) return true;
            if (0x00001929 <= c && c <= 0x00001931) return true;
            if (0x00001933 <= c && c <= 0x00001938) return true;
            if (0x00001946 <= c && c <= 0x000019DA) return true;
            if (0x00001A00 <= c && c <= 0x00001A16) return true;
            if (0x00001A19 <= c && c <= 0x00001A1A) return true;
            if (0x00001A1E <= c && c <= 0x00001A55) return true;
            if (c == 0x00001A57) return true;
            if (c == 0x00001A61) return true;
            if (0x00001A63 <= c && c <= 0x00001A64) return true;
            if (0x00001A6D <= c && c <= 0x00001A72) return true;
            if (0x00001A80 <= c && c <= 0x00001AAD) return true;
            if (0x00001B04 <= c && c <= 0x00001B33) return true;
            if (c == 0x00001B35) return true;
            if (c == 0x00001B3B) return true;
            if (0x00001B3D <= c && c <= 0x00001B41) return true;
            if (0x00001B43 <= c && c <= 0x00001B6A) return true;
            if (0x00001B74 <= c && c <= 0x00001B7E) return true;
            if (0x00001B82 <= c && c <= 0x00001BA1) return true;
            if (0x00001BA6 <= c && c <= 0x00001BA7) return true;
            if (c == 0x00001BAA) return true;
            if (0x00001BAE <= c && c <= 0x00001BE5) return true;
            if (c == 0x00001BE7) return true;
            if (0x00001BEA <= c && c <= 0x00001BEC) return true;
            if (c == 0x00001BEE) return true;
            if (0x00001BF2 <= c && c <= 0x00001C2B) return true;
            if (0x00001C34 <= c && c <= 0x00001C35) return true;
            if (0x00001C3B <= c && c <= 0x00001CC7) return true;
            if (c == 0x00001CD3) return true;
            if (c == 0x00001CE1) return true;
            if (0x00001CE9 <= c && c <= 0x00001CEC) return true;
            if (0x00001CEE <= c && c <= 0x00001CF3) return true;
            if (0x00001CF5 <= c && c <= 0x00001CF7) return true;
            if (0x00001CFA <= c && c <= 0x00001DBF) return true;
            if (0x00001E00 <= c && c <= 0x00001FBC) return true;
            if (0x00001FBE <= c && c <= 0x00001FBE) return true;
            if (0x00001FC2 <= c && c <= 0x00001FCC) return true;
            if (0x00001FD0 <= c && c <= 0x00001FDB) return true;
            if (0x00001FE0 <= c && c <= 0x00001FEC) return true;
            if (0x00001FF2 <= c && c <= 0x00001FFC) return true;
            // These single-value ranges sit next to the RTL list: 0x200E, 0x202A, 0x202D and
            // 0x2066 are each one below 0x200F, 0x202B, 0x202E and 0x2067. IsStrongRtl accepts
            // those and marks them as RLM, RLE, RLO and RLI.
            if (0x0000200E <= c && c <= 0x0000200E) return true;
            if (0x0000202A <= c && c <= 0x0000202A) return true;
            if (0x0000202D <= c && c <= 0x0000202D) return true;
            if (0x00002066 <= c && c <= 0x00002066) return true;
            if (0x00002071 <= c && c <= 0x00002071) return true;
            if (0x0000207F <= c && c <= 0x0000207F) return true;
            if (0x00002090 <= c && c <= 0x0000209C) return true;
            if (0x00002102 <= c && c <= 0x00002102) return true;
            if (0x00002107 <= c && c <= 0x00002107) return true;
            if (0x0000210A <= c && c <= 0x00002113) return true;
            if (0x00002115 <= c && c <= 0x00002115) return true;
            if (0x00002119 <= c && c <= 0x0000211D) return true;
            if (0x00002124 <= c && c <= 0x00002124) return true;
            if (0x00002126 <= c && c <= 0x00002126) return true;
            if (0x00002128 <= c && c <= 0x00002128) return true;
            if (0x0000212A <= c && c <= 0x0000212D) return true;
            if (0x0000212F <= c && c <= 0x00002139) return true;
            if (0x0000213C <= c && c <= 0x0000213F) return true;
            if (0x00002145 <= c && c <= 0x00002149) return true;
            if (0x0000214E <= c && c <= 0x0000214F) return true;
            if (0x00002160 <= c && c <= 0x00002188) return true;
            if (0x00002336 <= c && c <= 0x0000237A) return true;
            if (c == 0x00002395) return true;
            if (0x0000249C <= c && c <= 0x000024E9) return true;
            if (c == 0x000026AC) return true;
            if (0x00002800 <= c && c <= 0x000028FF) return true;
            if (0x00002C00 <= c && c <= 0x00002CE4) return true;
            if (0x00002CEB <= c && c <= 0x00002CEE) return true;
            if (0x00002CF2 <= c && c <= 0x00002CF3) return true;
            if (0x00002D00 <= c && c <= 0x00002D70) return true;
            if (0x00002D80 <= c && c <= 0x00002DDE) return true;
            if (0x00003005 <= c && c <= 0x00003007) return true;
            if (0x00003021 <= c && c <= 0x00003029) return true;
            if (0x0000302E <= c && c <= 0x0000302F) return true;
            if (0x00003031 <= c && c <= 0x00003035) return true;
            if (0x00003038 <= c && c <= 0x0000303C) return true;
            if (0x00003041 <= c && c <= 0x00003096) return true;
            if (0x0000309D <= c && c <= 0x0000309F) return true;
            if (0x000030A1 <= c && c <= 0x000030FA) return true;
            if (0x000030FC <= c && c <= 0x000031BF) return true;
            if (0x000031F0 <= c && c <= 0x0000321C) return true;
            if (0x00003220 <= c && c <= 0x0000324F) return true;
            if (0x00003260 <= c && c <= 0x0000327B) return true;
            if (0x0000327F <= c && c <= 0x000032B0) return true;
            if (0x000032C0 <= c && c <= 0x000032CB) return true;
            if (0x000032D0 <= c && c <= 0x00003376) return true;
            if (0x0000337B <= c && c <= 0x000033DD) return true;
            if (0x000033E0 <= c && c <= 0x000033FE) return true;
            if (0x00003400 <= c && c <= 0x00004DBF) return true;
            if (0x00004E00 <= c && c <= 0x0000A48C) return true;
            if (0x0000A4D0 <= c && c <= 0x0000A60C) return true;
            if (0x0000A610 <= c && c <= 0x0000A66E) return true;
            if (0x0000A680 <= c && c <= 0x0000A69D) return true;
            if (0x0000A6A0 <= c && c <= 0x0000A6EF) return true;
            if (0x0000A6F2 <= c && c <= 0x0000A6F7) return true;
            if (0x0000A722 <= c && c <= 0x0000A787) return true;
            if (0x0000A789 <= c && c <= 0x0000A801) return true;
            if (0x0000A803 <= c && c <= 0x0000A805) return true;
            if (0x0000A807 <= c && c <= 0x0000A80A) return true;
            if (0x0000A80C <= c && c <= 0x0000A824) return true;
            if (0x0000A827 <= c && c <= 0x0000A827) return true;
            if (0x0000A830 <= c && c <= 0x0000A837) return true;
            if (0x0000A840 <= c && c <= 0x0000A873) return true;
            if (0x0000A880 <= c && c <= 0x0000A8C3) return true;
            if (0x0000A8CE <= c && c <= 0x0000A8D9) return true;
            if (0x0000A8F2 <= c && c <= 0x0000A8FE) return true;
            if (0x0000A900 <= c && c <= 0x0000A925) return true;
            if (0x0000A92E <= c && c <= 0x0000A946) return true;
            if (0x0000A952 <= c && c <= 0x0000A97C) return true;
            if (0x0000A983 <= c && c <= 0x0000A9B2) return true;
            if (0x0000A9B4 <= c && c <= 0x0000A9B5) return true;
            if (0x0000A9BA <= c && c <= 0x0000A9BB) return true;
            if (0x0000A9BE <= c && c <= 0x0000A9E4) return true;
            if (0x0000A9E6 <= c && c <= 0x0000AA28) return true;
            if (0x0000AA2F <= c && c <= 0x0000AA30) return true;
            if (0x0000AA33 <= c && c <= 0x0000AA34) return true;
            if (0x0000AA40 <= c && c <= 0x0000AA42) return true;
            if (0x0000AA44 <= c && c <= 0x0000AA4B) return true;
            if (0x0000AA4D <= c && c <= 0x0000AA7B) return true;
            if (0x0000AA7D <= c && c <= 0x0000AAAF) return true;
            if (0x0000AAB1 <= c && c <= 0x0000AAB1) return true;
            if (0x0000AAB5 <= c && c <= 0x0000AAB6) return true;
            if (0x0000AAB9 <= c && c <= 0x0000AABD) return true;
            if (0x0000AAC0 <= c && c <= 0x0000AAC0) return true;
            if (0x0000AAC2 <= c && c <= 0x0000AAEB) return true;
            if (0x0000AAEE <= c && c <= 0x0000AAF5) return true;
            if (0x0000AB01 <= c && c <= 0x0000AB69) return true;
            if (0x0000AB70 <= c && c <= 0x0000ABE4) return true;
            if (0x0000ABE6 <= c && c <= 0x0000ABE7) return true;
            if (0x0000ABE9 <= c && c <= 0x0000ABEC) return true;
            // A wide range, 0xABF0 through 0xFB17 inclusive. It stops below 0xFB1D, the next value
            // IsStrongRtl accepts after 0x2067, so the two lists do not meet here.
            if (0x0000ABF0 <= c && c <= 0x0000FB17) return true;
            if (0x0000FF21 <= c && c <= 0x0000FF3A) return true;
            if (0x0000FF41 <= c && c <= 0x0000FF5A) return true;
            if (0x0000FF66 <= c && c <= 0x0000FFDC) return true;
            // From here on the values exceed 0xFFFF and are reached only through a combined
            // surrogate pair. Both ends are inclusive, so 0x10100 matches, while 0x10101, between
            // this range and the next, returns false.
            if (0x00010000 <= c && c <= 0x00010100) return true;
            if (0x00010102 <= c && c <= 0x0001013F) return true;
            if (0x0001018D <= c && c <= 0x0001018E) return true;
            if (0x000101D0 <= c && c <= 0x000101FC) return true;
            if (0x00010280 <= c && c <= 0x000102D0) return true;
            if (0x00010300 <= c && c <= 0x00010375) return true;
            if (0x00010380 <= c && c <= 0x000107BA) return true;
            if (c == 0x00011000) return true;
            if (0x00011002 <= c && c <= 0x00011037) return true;
            if (0x00011047 <= c && c <= 0x0001104D) return true;
            if (0x00011066 <= c && c <= 0x0001106F) return true;
            if (0x00011071 <= c && c <= 0x00011072) return true;
            if (c == 0x00011075) return true;
            if (0x00011082 <= c && c <= 0x000110B2) return true;
            if (0x000110B7 <= c && c <= 0x000110B8) return true;
            if (0x000110BB <= c && c <= 0x000110C1) return true;
            if (0x000110CD <= c && c <= 0x000110F9) return true;
            if (0x00011103 <= c && c <= 0x00011126) return true;
            if (c == 0x0001112C) return true;
            if (0x00011136 <= c && c <= 0x00011172) return true;
            if (0x00011174 <= c && c <= 0x00011176) return true;
            if (0x00011182 <= c && c <= 0x000111B5) return true;
            if (0x000111BF <= c && c <= 0x000111C8) return true;
            if (0x000111CD <= c && c <= 0x000111CE) return true;
            if (0x000111D0 <= c && c <= 0x0001122E) return true;
            if (0x00011232 <= c && c <= 0x00011233) return true;
            if (c == 0x00011235) return true;
            if (0x00011238 <= c && c <= 0x0001123D) return true;
            if (0x0001123F <= c && c <= 0x00011240) return true;
            if (0x00011280 <= c && c <= 0x000112DE) return true;
            if (0x000112E0 <= c && c <= 0x000112E2) return true;
            if (0x000112F0 <= c && c <= 0x000112F9) return true;
            if (0x00011302 <= c && c <= 0x00011339) return true;
            if (0x0001133D <= c && c <= 0x0001133F) return true;
            if (0x00011341 <= c && c <= 0x00011363) return true;
            if (0x00011400 <= c && c <= 0x00011437) return true;
            if (0x00011440 <= c && c <= 0x00011441) return true;
            if (c == 0x00011445) return true;
            if (0x00011447 <= c && c <= 0x0001145D) return true;
            if (0x0001145F <= c && c <= 0x000114B2) return true;
            if (c == 0x000114B9) return true;
            if (0x000114BB <= c && c <= 0x000114BE) return true;
            if (c == 0x000114C1) return true;
            if (0x000114C4 <= c && c <= 0x000115B1) return true;
            if (0x000115B8 <= c && c <= 0x000115BB) return true;
            if (c == 0x000115BE) return true;
            if (0x000115C1 <= c && c <= 0x000115DB) return true;
            if (0x00011600 <= c && c <= 0x00011632) return true;
            if (0x0001163B <= c && c <= 0x0001163C) return true;
            if (c == 0x0001163E) return true;
            if (0x00011641 <= c && c <= 0x00011659) return true;
            if (0x00011680 <= c && c <= 0x000116AA) return true;
            if (c == 0x000116AC) return true;
            if (0x000116AE <= c && c <= 0x000116AF) return true;
            if (c == 0x000116B6) return true;
            if (0x000116B8 <= c && c <= 0x0001171A) return true;
            if (0x00011720 <= c && c <= 0x00011721) return true;
            if (c == 0x00011726) return true;
            if (0x00011730 <= c && c <= 0x0001182E) return true;
            if (c == 0x00011838) return true;
            if (0x0001183B <= c && c <= 0x00011938) return true;
            if (c == 0x0001193D) return true;
            if (0x0001193F <= c && c <= 0x00011942) return true;
            if (0x00011944 <= c && c <= 0x000119D3) return true;
            if (0x000119DC <= c && c <= 0x000119DF) return true;
            if (0x000119E1 <= c && c <= 0x00011A00) return true;
            if (0x00011A07 <= c && c <= 0x00011A08) return true;
            if (0x00011A0B <= c && c <= 0x00011A32) return true;
            if (0x00011A39 <= c && c <= 0x00011A3A) return true;
            if (0x00011A3F <= c && c <= 0x00011A46) return true;
            if (c == 0x00011A50) return true;
            if (0x00011A57 <= c && c <= 0x00011A58) return true;
            if (0x00011A5C <= c && c <= 0x00011A89) return true;
            if (c == 0x00011A97) return true;
            if (0x00011A9A <= c && c <= 0x00011C2F) return true;
            if (0x00011C3E <= c && c <= 0x00011C8F) return true;
            if (c == 0x00011CA9) return true;
            if (c == 0x00011CB1) return true;
            if (c == 0x00011CB4) return true;
            if (0x00011D00 <= c && c <= 0x00011D30) return true;
            if (c == 0x00011D46) return true;
            if (0x00011D50 <= c && c <= 0x00011D8E) return true;
            if (0x00011D93 <= c && c <= 0x00011D94) return true;
            if (c == 0x00011D96) return true;
            if (0x00011D98 <= c && c <= 0x00011EF2) return true;
            if (0x00011EF5 <= c && c <= 0x00011EF8) return true;
            if (0x00011F02 <= c && c <= 0x00011F35) return true;
            if (0x00011F3E <= c && c <= 0x00011F3F) return true;
            if (c == 0x00011F41) return true;
            if (0x00011F43 <= c && c <= 0x00011FD4) return true;
            if (0x00011FFF <= c && c <= 0x0001343F) return true;
            if (0x00013441 <= c && c <= 0x00013446) return true;
            if (0x00014400 <= c && c <= 0x00016AED) return true;
            if (0x00016AF5 <= c && c <= 0x00016B2F) return true;
            if (0x00016B37 <= c && c <= 0x00016F4A) return true;
            if (0x00016F50 <= c && c <= 0x00016F87) return true;
            if (0x00016F93 <= c && c <= 0x00016FE1) return true;
            if (c == 0x00016FE3) return true;
            if (0x00016FF0 <= c && c <= 0x0001BC9C) return true;
            if (c == 0x0001BC9F) return true;
            if (0x0001CF50 <= c && c <= 0x0001D166) return true;
            if (0x0001D16A <= c && c <= 0x0001D172) return true;
            if (0x0001D183 <= c && c <= 0x0001D184) return true;
            if (0x0001D18C <= c && c <= 0x0001D1A9) return true;
            if (0x0001D1AE <= c && c <= 0x0001D1E8) return true;
            if (0x0001D2C0 <= c && c <= 0x0001D2F3) return true;
            if (0x0001D360 <= c && c <= 0x0001D6DA) return true;
            if (0x0001D6DC <= c && c <= 0x0001D714) return true;
            if (0x0001D716 <= c && c <= 0x0001D74E) return true;
            if (0x0001D750 <= c && c <= 0x0001D788) return true;
            if (0x0001D78A <= c && c <= 0x0001D7C2) return true;
            if (0x0001D7C4 <= c && c <= 0x0001D7CB) return true;
            if (0x0001D800 <= c && c <= 0x0001D9FF) return true;
            if (0x0001DA37 <= c && c <= 0x0001DA3A) return true;
            if (0x0001DA6D <= c && c <= 0x0001DA74) return true;
            if (0x0001DA76 <= c && c <= 0x0001DA83) return true;
            if (0x0001DA85 <= c && c <= 0x0001DA8B) return true;
            if (0x0001DF00 <= c && c <= 0x0001DF2A) return true;
            if (0x0001E030 <= c && c <= 0x0001E06D) return true;
            if (0x0001E100 <= c && c <= 0x0001E12C) return true;
            if (0x0001E137 <= c && c <= 0x0001E2AD) return true;
            if (0x0001E2C0 <= c && c <= 0x0001E2EB) return true;
            if (0x0001E2F0 <= c && c <= 0x0001E2F9) return true;
            if (0x0001E4D0 <= c && c <= 0x0001E4EB) return true;
            if (0x0001E4F0 <= c && c <= 0x0001E7FE) return true;
            if (0x0001F110 <= c && c <= 0x0001F12E) return true;
            if (0x0001F130 <= c && c <= 0x0001F169) return true;
            if (0x0001F170 <= c && c <= 0x0001F1AC) return true;
            if (0x0001F1E6 <= c && c <= 0x0001F251) return true;
            // Final range. Its upper end, 0x323AF, is the guard's upper bound, so extending the
            // list past it also needs the guard changed.
            if (0x00020000 <= c && c <= 0x000323AF) return true;
            // Reached by values inside the guard bounds that match no entry. For example, 0x0590
            // lies between 0x0589 and 0x0903, and it is not in the RTL list either, so both IsRtl
            // overloads pass over it.
            return false;
        }
    }
}
