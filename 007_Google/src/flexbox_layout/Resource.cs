/*
 * Holds resource id tables for the flexbox_layout library, with warning 1591 for missing XML
 * comments turned off for the block. Each Styleable array is first filled from its initializer.
 * The static constructor then calls ResourceIdManager.UpdateIdValues before any field is read, and
 * that call can replace the values with the app's final ids.
 */
#pragma warning disable 1591

namespace flexbox_layout {
	
	public class Resource {
		
		/// <summary>
		/// Runs before any Resource member is used, so callers see ids that have already been
		/// updated.
		/// </summary>
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public class Styleable {
			
			/// <summary>
			/// Each array lists attribute ids in a fixed order; keep positions stable, since
			/// readers may look up an attribute by its index.
			/// </summary>
			public static int[] Capability = new int[] {
					2131361986,
					2131361987};
			
			public static int[] ColorStateListItem = new int[] {
					16843173,
					16843551,
					2131361979};
			
			public static int[] FontFamily = new int[] {
					2131361988,
					2131361989,
					2131361990,
					2131361991,
					2131361992,
					2131361993};
			
			public static int[] FontFamilyFont = new int[] {
					16844082,
					16844083,
					16844095,
					16844143,
					16844144,
					2131361994,
					2131361995,
					2131361996,
					2131361997};
			
			public static int[] GradientColor = new int[] {
					16843165,
					16843166,
					16843169,
					16843170,
					16843171,
					16843172,
					16843265,
					16843275,
					2131361980,
					2131361981,
					2131361982,
					2131361983,
					2131361984,
					2131361985};
			
			public static int[] GradientColorItem = new int[] {
					16843173,
					16844052,
					2131361978};
			
			public static int[] RecyclerView = new int[] {
					16842948,
					16842987,
					16842993,
					16842996,
					16842997,
					16843104,
					16843105,
					16843106,
					16843107,
					16843108,
					2131361973,
					2131361974,
					2131361975,
					2131361976,
					2131361977};
			
			/// <summary>
			/// Styleable needs its own static constructor, because using a nested class does not
			/// run the static constructor of Resource.
			/// </summary>
			static Styleable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
		}
	}
}
#pragma warning restore 1591
