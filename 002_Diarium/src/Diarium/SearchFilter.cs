/*
 * Holds search filter settings whose defaults leave IsActive false, and changing any one of them
 * from its default makes IsActive true.
 */
namespace Diarium;

internal sealed class SearchFilter {
	public bool IsActive => Rating.Any(x => !x) || !HasLoc || !HasNoLoc || HasNoTags || TagFilter.Count > 0;
	/// <summary>
	/// Six flags, one per rating slot, all on by default.
	/// </summary>
	public bool[] Rating { get; } = new bool[] { true, true, true, true, true, true };
	public bool HasLoc { get; set; } = true;
	public bool HasNoLoc { get; set; } = true;
	public List<long> TagFilter { get; } = new();
	public bool HasNoTags { get; set; }
	public bool TagFilterAndOperator { get; set; }
}
