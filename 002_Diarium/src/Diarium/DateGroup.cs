/*
 * Groups diary entries under one date; Month is recomputed from GroupingDate on each read.
 */
using MeltaRo;

namespace Diarium;

internal sealed class DateGroup {
	public DateTime GroupingDate { get; set; }
	public string Month => GroupingDate.ToMonthYearStringFixed();
	public List<DiaryEntry> Dates { get; set; }
}
