/*
 * Holds System.Text.Json metadata for the Trakt and Untappd feed types: TraktHistoryItem,
 * TraktMovieShow, TraktOAuthResponse, UntappdBeer and UntappdBrewery. Each type follows the same
 * chain. A public property fetches the type's JsonTypeInfo from Options once and caches it in a
 * backing field. A Create_ method builds that info, or defers to a converter registered at run
 * time. A PropInit method supplies one JsonPropertyInfo per serialized member, and the serializer
 * calls it only when it first needs the members. Nested types such as TraktMovieShow inside
 * TraktHistoryItem are resolved through the same options, so they share one metadata instance.
 */
#nullable disable annotations
namespace Diarium {
	internal sealed partial class FeedsJsonContext : System.Text.Json.Serialization.JsonSerializerContext, System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver {
		/// <summary>
		/// Returns the three member descriptors of TraktHistoryItem: episode, movie and show. The
		/// array order is the order in which the members are written, so an item serializes as
		/// {"episode":…,"movie":…,"show":…}.
		/// </summary>
		private static System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] TraktHistoryItemPropInit (System.Text.Json.JsonSerializerOptions options) {
			// The array length must equal the number of descriptors filled in below. If a member
			// is added without raising it, the extra assignment throws IndexOutOfRangeException.
			// If it is raised without filling the new slot, a null entry is left in the array.
			var properties = new System.Text.Json.Serialization.Metadata.JsonPropertyInfo[3];

			// The getter and setter cast the boxed object to TraktHistoryItem, so they only work
			// on instances of that type. Converter, IgnoreCondition and NumberHandling are left
			// unset, so the converter for TraktEpisode and the null-ignoring rules come from the
			// options.
			var info0 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<Diarium.TraktEpisode> {
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof (Diarium.TraktHistoryItem),
				Converter = null,
				Getter = static obj => ((Diarium.TraktHistoryItem)obj).episode,
				Setter = static (obj, value) => ((Diarium.TraktHistoryItem)obj).episode = value,
				IgnoreCondition = default,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = default,
				PropertyName = "episode",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof (Diarium.TraktHistoryItem).GetProperty ("episode", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof (Diarium.TraktEpisode), System.Array.Empty<System.Type> (), null)!,
			};

			// CreatePropertyInfo binds the descriptor to these options. From here on, the options'
			// naming policy and converters apply to this member.
			properties[0] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo (options, info0);

			// movie and show are both TraktMovieShow. Both therefore serialize through the single
			// TraktMovieShow metadata below, and a null value is written as JSON null unless the
			// options ignore nulls.
			var info1 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<Diarium.TraktMovieShow> {
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof (Diarium.TraktHistoryItem),
				Converter = null,
				Getter = static obj => ((Diarium.TraktHistoryItem)obj).movie,
				Setter = static (obj, value) => ((Diarium.TraktHistoryItem)obj).movie = value,
				IgnoreCondition = default,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = default,
				PropertyName = "movie",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof (Diarium.TraktHistoryItem).GetProperty ("movie", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof (Diarium.TraktMovieShow), System.Array.Empty<System.Type> (), null)!,
			};

			properties[1] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo (options, info1);

			// JsonPropertyName is null, so the JSON key is the member name "show", passed through
			// any naming policy set on the options.
			var info2 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<Diarium.TraktMovieShow> {
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof (Diarium.TraktHistoryItem),
				Converter = null,
				Getter = static obj => ((Diarium.TraktHistoryItem)obj).show,
				Setter = static (obj, value) => ((Diarium.TraktHistoryItem)obj).show = value,
				IgnoreCondition = default,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = default,
				PropertyName = "show",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof (Diarium.TraktHistoryItem).GetProperty ("show", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof (Diarium.TraktMovieShow), System.Array.Empty<System.Type> (), null)!,
			};

			properties[2] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo (options, info2);

			// The serializer stores this array as the member list of TraktHistoryItem.
			return properties;
		}

		/// <summary>
		/// Caches the first lookup in _TraktMovieShow, so later reads skip the options lookup. The
		/// cast is valid because GetTypeInfo returns info built for exactly the type asked for.
		/// </summary>
		public System.Text.Json.Serialization.Metadata.JsonTypeInfo<Diarium.TraktMovieShow> TraktMovieShow {
			get => _TraktMovieShow ??= (System.Text.Json.Serialization.Metadata.JsonTypeInfo<Diarium.TraktMovieShow>) Options.GetTypeInfo (typeof (Diarium.TraktMovieShow));
		}

		/// <summary>
		/// Builds the TraktMovieShow metadata for the given options. If the options hold a custom
		/// converter for TraktMovieShow, that converter wins and none of the object description
		/// below is used.
		/// </summary>
		private System.Text.Json.Serialization.Metadata.JsonTypeInfo<Diarium.TraktMovieShow> Create_TraktMovieShow (System.Text.Json.JsonSerializerOptions options) {
			if (!TryGetTypeInfoForRuntimeCustomConverter<Diarium.TraktMovieShow> (options, out var jsonTypeInfo)) {
				// Describes TraktMovieShow as a plain object built through its parameterless
				// constructor and then filled member by member through setters. No constructor
				// parameters are mapped.
				var objectInfo = new System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<Diarium.TraktMovieShow> {
					ObjectCreator = static () => new Diarium.TraktMovieShow (),
					ObjectWithParameterizedConstructorCreator = null,
					PropertyMetadataInitializer = _ => TraktMovieShowPropInit (options),
					ConstructorParameterMetadataInitializer = null,
					ConstructorAttributeProviderFactory = static () => typeof (Diarium.TraktMovieShow).GetConstructor (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, System.Type.EmptyTypes, null),
					SerializeHandler = null
				};

				// PropertyMetadataInitializer captures options from the enclosing method rather
				// than using its own argument. TraktMovieShowPropInit therefore runs lazily,
				// against the same options this info was created for.
				jsonTypeInfo = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<Diarium.TraktMovieShow> (options, objectInfo);
				// A null NumberHandling leaves the options' number rules in force for this type,
				// for example whether quoted numbers are read.
				jsonTypeInfo.NumberHandling = default;
			}

			// Marks this context as the resolver that produced the info, on both the converter
			// path and the object path. That is why the assignment sits outside the if.
			jsonTypeInfo.OriginatingResolver = this;
			return jsonTypeInfo;
		}

		/// <summary>
		/// Describes the members of TraktMovieShow in order: title, year and ids.
		/// </summary>
		private static System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] TraktMovieShowPropInit (System.Text.Json.JsonSerializerOptions options) {
			var properties = new System.Text.Json.Serialization.Metadata.JsonPropertyInfo[3];

			var info0 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> {
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof (Diarium.TraktMovieShow),
				Converter = null,
				Getter = static obj => ((Diarium.TraktMovieShow)obj).title,
				Setter = static (obj, value) => ((Diarium.TraktMovieShow)obj).title = value,
				IgnoreCondition = default,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = default,
				PropertyName = "title",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof (Diarium.TraktMovieShow).GetProperty ("title", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof (string), System.Array.Empty<System.Type> (), null)!,
			};

			properties[0] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo (options, info0);

			// year is an int. A JSON number such as 2019 reads directly. A quoted "2019" is
			// accepted only if the options' number handling allows reading from strings, and a
			// value beyond Int32 range fails to read.
			var info1 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int> {
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof (Diarium.TraktMovieShow),
				Converter = null,
				Getter = static obj => ((Diarium.TraktMovieShow)obj).year,
				Setter = static (obj, value) => ((Diarium.TraktMovieShow)obj).year = value,
				IgnoreCondition = default,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = default,
				PropertyName = "year",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof (Diarium.TraktMovieShow).GetProperty ("year", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof (int), System.Array.Empty<System.Type> (), null)!,
			};

			properties[1] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo (options, info1);

			// ids is a nested Ids object, read through whatever metadata the options resolve for
			// Ids. A missing "ids" key leaves the member at its constructed value.
			var info2 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<Diarium.Ids> {
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof (Diarium.TraktMovieShow),
				Converter = null,
				Getter = static obj => ((Diarium.TraktMovieShow)obj).ids,
				Setter = static (obj, value) => ((Diarium.TraktMovieShow)obj).ids = value,
				IgnoreCondition = default,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = default,
				PropertyName = "ids",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof (Diarium.TraktMovieShow).GetProperty ("ids", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof (Diarium.Ids), System.Array.Empty<System.Type> (), null)!,
			};

			properties[2] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo (options, info2);

			return properties;
		}

		/// <summary>
		/// Lazily caches the TraktOAuthResponse metadata in _TraktOAuthResponse, the same way as
		/// TraktMovieShow above.
		/// </summary>
		public System.Text.Json.Serialization.Metadata.JsonTypeInfo<Diarium.TraktOAuthResponse> TraktOAuthResponse {
			get => _TraktOAuthResponse ??= (System.Text.Json.Serialization.Metadata.JsonTypeInfo<Diarium.TraktOAuthResponse>) Options.GetTypeInfo (typeof (Diarium.TraktOAuthResponse));
		}

		/// <summary>
		/// Same construction as Create_TraktMovieShow: a runtime converter takes priority,
		/// otherwise the object is built with its parameterless constructor and its four members
		/// are set.
		/// </summary>
		private System.Text.Json.Serialization.Metadata.JsonTypeInfo<Diarium.TraktOAuthResponse> Create_TraktOAuthResponse (System.Text.Json.JsonSerializerOptions options) {
			if (!TryGetTypeInfoForRuntimeCustomConverter<Diarium.TraktOAuthResponse> (options, out var jsonTypeInfo)) {
				var objectInfo = new System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<Diarium.TraktOAuthResponse> {
					ObjectCreator = static () => new Diarium.TraktOAuthResponse (),
					ObjectWithParameterizedConstructorCreator = null,
					PropertyMetadataInitializer = _ => TraktOAuthResponsePropInit (options),
					ConstructorParameterMetadataInitializer = null,
					ConstructorAttributeProviderFactory = static () => typeof (Diarium.TraktOAuthResponse).GetConstructor (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, System.Type.EmptyTypes, null),
					SerializeHandler = null
				};

				jsonTypeInfo = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<Diarium.TraktOAuthResponse> (options, objectInfo);
				jsonTypeInfo.NumberHandling = default;
			}

			jsonTypeInfo.OriginatingResolver = this;
			return jsonTypeInfo;
		}

		/// <summary>
		/// Lists access_token, refresh_token, expires_in and created_at. The JSON keys are these
		/// snake_case member names, so they match payloads that use the same names without any
		/// naming policy.
		/// </summary>
		private static System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] TraktOAuthResponsePropInit (System.Text.Json.JsonSerializerOptions options) {
			var properties = new System.Text.Json.Serialization.Metadata.JsonPropertyInfo[4];

			var info0 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> {
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof (Diarium.TraktOAuthResponse),
				Converter = null,
				Getter = static obj => ((Diarium.TraktOAuthResponse)obj).access_token,
				Setter = static (obj, value) => ((Diarium.TraktOAuthResponse)obj).access_token = value,
				IgnoreCondition = default,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = default,
				PropertyName = "access_token",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof (Diarium.TraktOAuthResponse).GetProperty ("access_token", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof (string), System.Array.Empty<System.Type> (), null)!,
			};

			properties[0] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo (options, info0);

			var info1 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> {
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof (Diarium.TraktOAuthResponse),
				Converter = null,
				Getter = static obj => ((Diarium.TraktOAuthResponse)obj).refresh_token,
				Setter = static (obj, value) => ((Diarium.TraktOAuthResponse)obj).refresh_token = value,
				IgnoreCondition = default,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = default,
				PropertyName = "refresh_token",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof (Diarium.TraktOAuthResponse).GetProperty ("refresh_token", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof (string), System.Array.Empty<System.Type> (), null)!,
			};

			properties[1] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo (options, info1);

			// expires_in is a long. A value such as 7776000 reads directly, while a fractional
			// number or a quoted string fails unless the options' number handling permits it.
			var info2 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<long> {
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof (Diarium.TraktOAuthResponse),
				Converter = null,
				Getter = static obj => ((Diarium.TraktOAuthResponse)obj).expires_in,
				Setter = static (obj, value) => ((Diarium.TraktOAuthResponse)obj).expires_in = value,
				IgnoreCondition = default,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = default,
				PropertyName = "expires_in",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof (Diarium.TraktOAuthResponse).GetProperty ("expires_in", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof (long), System.Array.Empty<System.Type> (), null)!,
			};

			properties[2] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo (options, info2);

			// created_at is also a long and follows the same number rules. The code does no
			// conversion of its own here; the value is stored exactly as read.
			var info3 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<long> {
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof (Diarium.TraktOAuthResponse),
				Converter = null,
				Getter = static obj => ((Diarium.TraktOAuthResponse)obj).created_at,
				Setter = static (obj, value) => ((Diarium.TraktOAuthResponse)obj).created_at = value,
				IgnoreCondition = default,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = default,
				PropertyName = "created_at",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof (Diarium.TraktOAuthResponse).GetProperty ("created_at", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof (long), System.Array.Empty<System.Type> (), null)!,
			};

			properties[3] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo (options, info3);

			return properties;
		}

		/// <summary>
		/// Lazily caches the UntappdBeer metadata in _UntappdBeer.
		/// </summary>
		public System.Text.Json.Serialization.Metadata.JsonTypeInfo<Diarium.UntappdBeer> UntappdBeer {
			get => _UntappdBeer ??= (System.Text.Json.Serialization.Metadata.JsonTypeInfo<Diarium.UntappdBeer>) Options.GetTypeInfo (typeof (Diarium.UntappdBeer));
		}

		/// <summary>
		/// Builds the UntappdBeer metadata: a runtime converter if one is registered, otherwise the
		/// parameterless constructor plus the two string members listed in UntappdBeerPropInit.
		/// </summary>
		private System.Text.Json.Serialization.Metadata.JsonTypeInfo<Diarium.UntappdBeer> Create_UntappdBeer (System.Text.Json.JsonSerializerOptions options) {
			if (!TryGetTypeInfoForRuntimeCustomConverter<Diarium.UntappdBeer> (options, out var jsonTypeInfo)) {
				var objectInfo = new System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<Diarium.UntappdBeer> {
					ObjectCreator = static () => new Diarium.UntappdBeer (),
					ObjectWithParameterizedConstructorCreator = null,
					PropertyMetadataInitializer = _ => UntappdBeerPropInit (options),
					ConstructorParameterMetadataInitializer = null,
					ConstructorAttributeProviderFactory = static () => typeof (Diarium.UntappdBeer).GetConstructor (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, System.Type.EmptyTypes, null),
					SerializeHandler = null
				};

				jsonTypeInfo = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<Diarium.UntappdBeer> (options, objectInfo);
				jsonTypeInfo.NumberHandling = default;
			}

			jsonTypeInfo.OriginatingResolver = this;
			return jsonTypeInfo;
		}

		/// <summary>
		/// Describes beer_label and beer_name, both strings, in that order. The attribute lookup
		/// finds each one by name, by string return type and by an empty index list, so renaming or
		/// retyping either member must be mirrored in these descriptors.
		/// </summary>
		private static System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] UntappdBeerPropInit (System.Text.Json.JsonSerializerOptions options) {
			var properties = new System.Text.Json.Serialization.Metadata.JsonPropertyInfo[2];

			var info0 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> {
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof (Diarium.UntappdBeer),
				Converter = null,
				Getter = static obj => ((Diarium.UntappdBeer)obj).beer_label,
				Setter = static (obj, value) => ((Diarium.UntappdBeer)obj).beer_label = value,
				IgnoreCondition = default,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = default,
				PropertyName = "beer_label",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof (Diarium.UntappdBeer).GetProperty ("beer_label", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof (string), System.Array.Empty<System.Type> (), null)!,
			};

			properties[0] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo (options, info0);

			var info1 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> {
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof (Diarium.UntappdBeer),
				Converter = null,
				Getter = static obj => ((Diarium.UntappdBeer)obj).beer_name,
				Setter = static (obj, value) => ((Diarium.UntappdBeer)obj).beer_name = value,
				IgnoreCondition = default,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = default,
				PropertyName = "beer_name",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof (Diarium.UntappdBeer).GetProperty ("beer_name", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof (string), System.Array.Empty<System.Type> (), null)!,
			};

			properties[1] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo (options, info1);

			return properties;
		}

		/// <summary>
		/// Lazily caches the UntappdBrewery metadata in _UntappdBrewery.
		/// </summary>
		public System.Text.Json.Serialization.Metadata.JsonTypeInfo<Diarium.UntappdBrewery> UntappdBrewery {
			get => _UntappdBrewery ??= (System.Text.Json.Serialization.Metadata.JsonTypeInfo<Diarium.UntappdBrewery>) Options.GetTypeInfo (typeof (Diarium.UntappdBrewery));
		}

		/// <summary>
		/// Follows the same pattern as the types above, with member descriptors supplied lazily by
		/// UntappdBreweryPropInit.
		/// </summary>
		private System.Text.Json.Serialization.Metadata.JsonTypeInfo<Diarium.UntappdBrewery> Create_UntappdBrewery (System.Text.Json.JsonSerializerOptions options) {
			if (!TryGetTypeInfoForRuntimeCustomConverter<Diarium.UntappdBrewery> (options, out var jsonTypeInfo)) {
				var objectInfo = new System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<Diarium.UntappdBrewery> {
					ObjectCreator = static () => new Diarium.UntappdBrewery (),
					ObjectWithParameterizedConstructorCreator = null,
					PropertyMetadataInitializer = _ => UntappdBreweryPropInit (options),
					ConstructorParameterMetadataInitializer = null,
					ConstructorAttributeProviderFactory = static () => typeof (Diarium.UntappdBrewery).GetConstructor (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, System.Type.EmptyTypes, null),
					SerializeHandler = null
				};

				jsonTypeInfo = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<Diarium.UntappdBrewery> (options, objectInfo);
				jsonTypeInfo.NumberHandling = default;
			}

			// Setting OriginatingResolver on every path lets the serializer tell that this info
			// came from this context, whichever branch built it.
			jsonTypeInfo.OriginatingResolver = this;
			return jsonTypeInfo;
		}
	}
}
