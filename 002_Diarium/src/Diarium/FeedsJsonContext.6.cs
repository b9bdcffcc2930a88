/*
 * Supplies System.Text.Json metadata for four feed payload types: a track, a track chart wrapping
 * a list of tracks, an activity, and the map object nested in an activity. Each public property
 * lazily asks the options for a type's metadata and caches it. Each Create_ method builds object
 * metadata, unless the options carry a runtime converter for that type. Each PropInit method lists
 * that type's JSON properties in serialization order, with typed getters and setters, so no
 * reflection is needed to read or write members. Reflection is used only in the attribute-provider
 * factories, which run when attribute information is asked for.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace Diarium;

internal sealed partial class FeedsJsonContext : JsonSerializerContext
{
    /// <summary>
    /// Builds the track metadata. Properties are not built here; they come later from
    /// LastfmTrackPropInit through the initializer callback.
    /// </summary>
    private JsonTypeInfo<LastfmTrack> Create_LastfmTrack(JsonSerializerOptions options)
    {
        // If the options hold a custom converter registered for LastfmTrack, the library returns
        // type info built around that converter, and the object metadata below is skipped
        // entirely.
        if (!TryGetTypeInfoForRuntimeCustomConverter<LastfmTrack>(options, out JsonTypeInfo<LastfmTrack> jsonTypeInfo))
        {
            // Deserialization uses the parameterless constructor through ObjectCreator, then fills
            // members one by one through their setters. Constructor parameters are null because no
            // parameterized constructor is bound. The constructor lookup in the attribute factory
            // searches both public and non-public instance constructors, but only when attributes
            // are requested.
            JsonObjectInfoValues<LastfmTrack> objectInfo = new JsonObjectInfoValues<LastfmTrack>
            {
                ObjectCreator = () => new LastfmTrack(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => LastfmTrackPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = () => typeof(LastfmTrack).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic |
          System.Reflection.BindingFlags.Instance, null, System.Type.EmptyTypes, null),
                SerializeHandler = null
            };

            // CreateObjectInfo wraps the creator and the lazy property initializer into the typed
            // metadata the serializer uses for both reading and writing.
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
            // A null NumberHandling leaves numeric parsing to the options-level setting for every
            // numeric member of this type.
            jsonTypeInfo.NumberHandling = null;
        }

        // Set on both branches, so the metadata is tied to this context whether it came from a
        // runtime converter or from the object description above.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Returns the three track members in the order artist, name, playcount, which is also the
    /// order in which they are written to JSON.
    /// </summary>
    private static JsonPropertyInfo[] LastfmTrackPropInit(JsonSerializerOptions options)
    {
        // The array size must match the number of members filled below; adding a member to
        // LastfmTrack means growing it and adding an entry.
        JsonPropertyInfo[] properties = new JsonPropertyInfo[3];

        // JsonPropertyName is null, so the JSON key is "artist" as given by PropertyName, subject
        // to any naming policy on the options. The nested Artist object is read with Artist's own
        // metadata from the options.
        JsonPropertyInfoValues<Artist> info0 = new JsonPropertyInfoValues<Artist>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(LastfmTrack),
            Converter = null,
            Getter = static obj => ((LastfmTrack)obj).artist,
            Setter = static (obj, value) => ((LastfmTrack)obj).artist = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "artist",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(LastfmTrack).GetProperty("artist", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic |
          System.Reflection.BindingFlags.Instance, null, typeof(Artist), System.Type.EmptyTypes, null),
        };
        // CreatePropertyInfo binds the getter and setter to the options. The setter's
        // null-forgiving operator means a JSON null is stored as a null reference rather than
        // rejected.
        properties[0] = JsonMetadataServices.CreatePropertyInfo<Artist>(options, info0);

        // Maps the "name" key to a string; a JSON null here yields a null name for the same reason
        // as artist.
        JsonPropertyInfoValues<string> info1 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(LastfmTrack),
            Converter = null,
            Getter = static obj => ((LastfmTrack)obj).name,
            Setter = static (obj, value) => ((LastfmTrack)obj).name = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "name",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(LastfmTrack).GetProperty("name", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic |
          System.Reflection.BindingFlags.Instance, null, typeof(string), System.Type.EmptyTypes, null),
        };
        properties[1] = JsonMetadataServices.CreatePropertyInfo<string>(options, info1);

        // playcount is an int, so a JSON null or a fractional value such as 12.5 fails to
        // deserialize. A quoted number such as "12" is read only if the options allow reading
        // numbers from strings. For example, {"name":"x","playcount":12} yields a track with name
        // "x", playcount 12 and artist left as the constructor set it.
        JsonPropertyInfoValues<int> info2 = new JsonPropertyInfoValues<int>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(LastfmTrack),
            Converter = null,
            Getter = static obj => ((LastfmTrack)obj).playcount,
            Setter = static (obj, value) => ((LastfmTrack)obj).playcount = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "playcount",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(LastfmTrack).GetProperty("playcount", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic |
          System.Reflection.BindingFlags.Instance, null, typeof(int), System.Type.EmptyTypes, null),
        };
        properties[2] = JsonMetadataServices.CreatePropertyInfo<int>(options, info2);

        // The returned array is consumed once, when the serializer first needs the track's
        // property list.
        return properties;
    }

    /// <summary>
    /// Public entry for chart metadata: the first read resolves it through the options, and later
    /// reads return the cached instance.
    /// </summary>
    public JsonTypeInfo<Lastfmtrackchart> Lastfmtrackchart
    {
        // The ??= calls GetTypeInfo only while the backing field is null. The cast assumes the
        // options return metadata typed for Lastfmtrackchart, otherwise it throws
        // InvalidCastException.
        get => _Lastfmtrackchart ??= (JsonTypeInfo<Lastfmtrackchart>)Options.GetTypeInfo(typeof(Lastfmtrackchart));
    }

    /// <summary>
    /// Same construction pattern as the track: a runtime converter wins, otherwise the type is
    /// built from a parameterless constructor plus a lazily supplied property list.
    /// </summary>
    private JsonTypeInfo<Lastfmtrackchart> Create_Lastfmtrackchart(JsonSerializerOptions options)
    {
        // A converter for Lastfmtrackchart found in the options bypasses the track list metadata
        // below.
        if (!TryGetTypeInfoForRuntimeCustomConverter<Lastfmtrackchart>(options, out JsonTypeInfo<Lastfmtrackchart> jsonTypeInfo))
        {
            JsonObjectInfoValues<Lastfmtrackchart> objectInfo = new JsonObjectInfoValues<Lastfmtrackchart>
            {
                ObjectCreator = () => new Lastfmtrackchart(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => LastfmtrackchartPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = () => typeof(Lastfmtrackchart).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic |
          System.Reflection.BindingFlags.Instance, null, System.Type.EmptyTypes, null),
                SerializeHandler = null
            };

            // The chart's only member is resolved when the initializer runs, not here.
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        // Tags the chart metadata with this context regardless of which branch produced it.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Returns the chart's single member, the track list.
    /// </summary>
    private static JsonPropertyInfo[] LastfmtrackchartPropInit(JsonSerializerOptions options)
    {
        // One slot, for the "track" key.
        JsonPropertyInfo[] properties = new JsonPropertyInfo[1];

        // A JSON array under "track" becomes a List of LastfmTrack, each element read with the
        // track metadata above. A JSON null stores a null list, and a missing key leaves whatever
        // the constructor assigned.
        JsonPropertyInfoValues<List<LastfmTrack>> info0 = new JsonPropertyInfoValues<List<LastfmTrack>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Lastfmtrackchart),
            Converter = null,
            Getter = static obj => ((Lastfmtrackchart)obj).track,
            Setter = static (obj, value) => ((Lastfmtrackchart)obj).track = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "track",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(Lastfmtrackchart).GetProperty("track", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic |
          System.Reflection.BindingFlags.Instance, null, typeof(List<LastfmTrack>), System.Type.EmptyTypes, null),
        };
        // Element conversion is not set here; List<LastfmTrack> gets its own metadata from the
        // options when first used.
        properties[0] = JsonMetadataServices.CreatePropertyInfo<List<LastfmTrack>>(options, info0);

        return properties;
    }

    /// <summary>
    /// Cached public access to activity metadata, following the same lazy pattern as the chart
    /// property.
    /// </summary>
    public JsonTypeInfo<StravaActivity> StravaActivity
    {
        // Resolves once through the options and stores the result in the backing field for reuse.
        get => _StravaActivity ??= (JsonTypeInfo<StravaActivity>)Options.GetTypeInfo(typeof(StravaActivity));
    }

    /// <summary>
    /// Builds the activity metadata from its parameterless constructor and the nine members in
    /// StravaActivityPropInit.
    /// </summary>
    private JsonTypeInfo<StravaActivity> Create_StravaActivity(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<StravaActivity>(options, out JsonTypeInfo<StravaActivity> jsonTypeInfo))
        {
            JsonObjectInfoValues<StravaActivity> objectInfo = new JsonObjectInfoValues<StravaActivity>
            {
                ObjectCreator = () => new StravaActivity(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => StravaActivityPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = () => typeof(StravaActivity).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic |
          System.Reflection.BindingFlags.Instance, null, System.Type.EmptyTypes, null),
                SerializeHandler = null
            };

            // Creates the typed activity metadata; its properties come from StravaActivityPropInit
            // when first needed.
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Lists the nine activity members, in order: name, distance, moving_time, id,
    /// start_date_local, map, total_photo_count, photos, photo_url. This order is kept when
    /// writing.
    /// </summary>
    private static JsonPropertyInfo[] StravaActivityPropInit(JsonSerializerOptions options)
    {
        // Nine slots; each index below must be filled, or the returned array holds a null entry.
        JsonPropertyInfo[] properties = new JsonPropertyInfo[9];

        // The JSON key is "name" exactly; a JSON null stores null through the null-forgiving
        // setter.
        JsonPropertyInfoValues<string> info0 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(StravaActivity),
            Converter = null,
            Getter = static obj => ((StravaActivity)obj).name,
            Setter = static (obj, value) => ((StravaActivity)obj).name = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "name",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(StravaActivity).GetProperty("name", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic |
          System.Reflection.BindingFlags.Instance, null, typeof(string), System.Type.EmptyTypes, null),
        };
        properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, info0);

        // distance is a double, so both 5000 and 5000.5 are accepted, while a JSON null fails.
        JsonPropertyInfoValues<double> info1 = new JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(StravaActivity),
            Converter = null,
            Getter = static obj => ((StravaActivity)obj).distance,
            Setter = static (obj, value) => ((StravaActivity)obj).distance = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "distance",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(StravaActivity).GetProperty("distance", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic |
          System.Reflection.BindingFlags.Instance, null, typeof(double), System.Type.EmptyTypes, null),
        };
        properties[1] = JsonMetadataServices.CreatePropertyInfo<double>(options, info1);

        // moving_time is an int; a value with a fractional part or beyond the int range fails to
        // deserialize.
        JsonPropertyInfoValues<int> info2 = new JsonPropertyInfoValues<int>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(StravaActivity),
            Converter = null,
            Getter = static obj => ((StravaActivity)obj).moving_time,
            Setter = static (obj, value) => ((StravaActivity)obj).moving_time = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "moving_time",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(StravaActivity).GetProperty("moving_time", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic |
          System.Reflection.BindingFlags.Instance, null, typeof(int), System.Type.EmptyTypes, null),
        };
        properties[2] = JsonMetadataServices.CreatePropertyInfo<int>(options, info2);

        // The id is a long, so values above int's range (for example 3000000000) still
        // deserialize, which an int member would reject.
        JsonPropertyInfoValues<long> info3 = new JsonPropertyInfoValues<long>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(StravaActivity),
            Converter = null,
            Getter = static obj => ((StravaActivity)obj).id,
            Setter = static (obj, value) => ((StravaActivity)obj).id = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "id",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(StravaActivity).GetProperty("id", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic |
          System.Reflection.BindingFlags.Instance, null, typeof(long), System.Type.EmptyTypes, null),
        };
        properties[3] = JsonMetadataServices.CreatePropertyInfo<long>(options, info3);

        // start_date_local is a DateTime read by the default converter, which expects ISO 8601
        // text. Other date formats fail unless a converter for DateTime is supplied through the
        // options.
        JsonPropertyInfoValues<DateTime> info4 = new JsonPropertyInfoValues<DateTime>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(StravaActivity),
            Converter = null,
            Getter = static obj => ((StravaActivity)obj).start_date_local,
            Setter = static (obj, value) => ((StravaActivity)obj).start_date_local = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "start_date_local",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(StravaActivity).GetProperty("start_date_local", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic |
          System.Reflection.BindingFlags.Instance, null, typeof(DateTime), System.Type.EmptyTypes, null),
        };
        properties[4] = JsonMetadataServices.CreatePropertyInfo<DateTime>(options, info4);

        // The nested "map" object is read with the StravaMap metadata built at the end of this
        // class.
        JsonPropertyInfoValues<StravaMap> info5 = new JsonPropertyInfoValues<StravaMap>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(StravaActivity),
            Converter = null,
            Getter = static obj => ((StravaActivity)obj).map,
            Setter = static (obj, value) => ((StravaActivity)obj).map = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "map",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(StravaActivity).GetProperty("map", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic |
          System.Reflection.BindingFlags.Instance, null, typeof(StravaMap), System.Type.EmptyTypes, null),
        };
        properties[5] = JsonMetadataServices.CreatePropertyInfo<StravaMap>(options, info5);

        // total_photo_count is an int with the same null and range limits as moving_time.
        JsonPropertyInfoValues<int> info6 = new JsonPropertyInfoValues<int>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(StravaActivity),
            Converter = null,
            Getter = static obj => ((StravaActivity)obj).total_photo_count,
            Setter = static (obj, value) => ((StravaActivity)obj).total_photo_count = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "total_photo_count",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(StravaActivity).GetProperty("total_photo_count", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic |
          System.Reflection.BindingFlags.Instance, null, typeof(int), System.Type.EmptyTypes, null),
        };
        properties[6] = JsonMetadataServices.CreatePropertyInfo<int>(options, info6);

        // "photos" is a nested StravaPhotosSummary object, read with that type's own metadata from
        // the options. A JSON null stores a null reference.
        JsonPropertyInfoValues<StravaPhotosSummary> info7 = new JsonPropertyInfoValues<StravaPhotosSummary>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(StravaActivity),
            Converter = null,
            Getter = static obj => ((StravaActivity)obj).photos,
            Setter = static (obj, value) => ((StravaActivity)obj).photos = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "photos",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(StravaActivity).GetProperty("photos", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic |
          System.Reflection.BindingFlags.Instance, null, typeof(StravaPhotosSummary), System.Type.EmptyTypes, null),
        };
        properties[7] = JsonMetadataServices.CreatePropertyInfo<StravaPhotosSummary>(options, info7);

        // photo_url maps to its own "photo_url" key as a string. Nothing here derives it from the
        // photos summary.
        JsonPropertyInfoValues<string> info8 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(StravaActivity),
            Converter = null,
            Getter = static obj => ((StravaActivity)obj).photo_url,
            Setter = static (obj, value) => ((StravaActivity)obj).photo_url = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "photo_url",
            JsonPropertyName = null,
            AttributeProviderFactory = () => typeof(StravaActivity).GetProperty("photo_url", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic |
          System.Reflection.BindingFlags.Instance, null, typeof(string), System.Type.EmptyTypes, null),
        };
        // This is the last slot; index 8 is the highest valid index in the nine-element array.
        properties[8] = JsonMetadataServices.CreatePropertyInfo<string>(options, info8);

        // Handed back once to the serializer through the PropertyMetadataInitializer callback.
        return properties;
    }

    /// <summary>
    /// Cached metadata for the nested map object, which activity deserialization also relies on for
    /// its "map" member.
    /// </summary>
    public JsonTypeInfo<StravaMap> StravaMap
    {
        // First access resolves and stores the metadata; later accesses skip the options lookup.
        get => _StravaMap ??= (JsonTypeInfo<StravaMap>)Options.GetTypeInfo(typeof(StravaMap));
    }

    /// <summary>
    /// Builds map metadata. Its members come from StravaMapPropInit, which runs only when the map's
    /// properties are first needed.
    /// </summary>
    private JsonTypeInfo<StravaMap> Create_StravaMap(JsonSerializerOptions options)
    {
        // A runtime converter for StravaMap in the options takes precedence over the object
        // description below.
        if (!TryGetTypeInfoForRuntimeCustomConverter<StravaMap>(options, out JsonTypeInfo<StravaMap> jsonTypeInfo))
        {
            JsonObjectInfoValues<StravaMap> objectInfo = new JsonObjectInfoValues<StravaMap>
            {
                ObjectCreator = () => new StravaMap(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => StravaMapPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = () => typeof(StravaMap).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic |
          System.Reflection.BindingFlags.Instance, null, System.Type.EmptyTypes, null),
                SerializeHandler = null
            };

            // Wraps the creator and the lazy StravaMapPropInit callback into typed metadata.
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        // Tags the map metadata with this context, just as for the other types.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
}
