/*
 * Builds System.Text.Json metadata for a set of feed model classes by hand, with typed getter and
 * setter delegates, so member access does not rely on reflection. Each public JsonTypeInfo
 * property resolves its type through Options.GetTypeInfo on first read and caches the result. Each
 * Create_ method first defers to any converter registered on the options for that type. Otherwise
 * it describes the object with a parameterless creator and a lazily run property initializer, then
 * stamps the result with this context as its originating resolver. Each PropInit method returns
 * one JsonPropertyInfo per JSON member.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace Diarium;

internal sealed partial class FeedsJsonContext : JsonSerializerContext
{

    /// <summary>
    /// Produces the metadata that reads and writes Artist objects under the given options.
    /// </summary>
    private System.Text.Json.Serialization.Metadata.JsonTypeInfo<Artist> Create_Artist(System.Text.Json.JsonSerializerOptions options)
    {
        // If the options carry a converter that handles Artist, that converter's metadata is used
        // as is and the property list below is never built.
        if (!TryGetTypeInfoForRuntimeCustomConverter<Artist>(options, out JsonTypeInfo<Artist> jsonTypeInfo))
        {
            // Artist is created through its parameterless constructor. Property metadata is only
            // built when the serializer first needs it, through the initializer lambda, which
            // captures these options.
            JsonObjectInfoValues<Artist> objectInfo = new JsonObjectInfoValues<Artist>
            {
                ObjectCreator = static () => new Artist(),

                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => ArtistPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = () => typeof(Artist).GetConstructor(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Array.Empty<Type>(), null),
                SerializeHandler = null
            };

            // Turns the description into object metadata bound to these options. With
            // SerializeHandler null there is no fast-path writer, so writing goes through the
            // property list.
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<Artist>(options, objectInfo);
            // Null leaves number handling at the options' default rather than overriding it for
            // this type.
            jsonTypeInfo.NumberHandling = null;
        }

        // Set on both branches so that metadata taken from a runtime converter is also tagged as
        // coming from this context.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
    /// <summary>
    /// Artist has a single JSON member, and its JSON name differs from the property name.
    /// </summary>
    private static JsonPropertyInfo[] ArtistPropInit(JsonSerializerOptions options)
    {
        var properties = new JsonPropertyInfo[1];

        // JsonPropertyName "#text" overrides the name, so {"#text":"abc"} reads into text as "abc"
        // and writing emits "#text" whatever naming policy the options set.
        var info0 = new JsonPropertyInfoValues<string> { IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(Artist), Converter = null, Getter = static (obj) => ((Artist)obj).text, Setter = static (obj, value) => ((Artist)obj).text = value, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "text", JsonPropertyName = "#text", AttributeProviderFactory = () => typeof(Artist).GetProperty("text", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null) };
        properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
        return properties;
    }
    /// <summary>
    /// On first read, GetTypeInfo resolves DayOfTheYear through the options' resolver, and the
    /// result is cast and stored. Later reads return the stored instance. Concurrent first reads
    /// may each call GetTypeInfo, and each stores its own result.
    /// </summary>
    public JsonTypeInfo<DayOfTheYear> DayOfTheYear => _DayOfTheYear ?? (_DayOfTheYear = (System.Text.Json.Serialization.Metadata.JsonTypeInfo<DayOfTheYear>)Options.GetTypeInfo(typeof(DayOfTheYear)));
    /// <summary>
    /// Same pattern as Create_Artist: a runtime converter takes precedence, and otherwise the
    /// metadata uses the parameterless constructor and the lazy property list.
    /// </summary>
    private System.Text.Json.Serialization.Metadata.JsonTypeInfo<DayOfTheYear> Create_DayOfTheYear(System.Text.Json.JsonSerializerOptions options)
    {
        // A converter found on the options replaces the generated member mapping entirely for
        // DayOfTheYear.
        if (!TryGetTypeInfoForRuntimeCustomConverter<DayOfTheYear>(options, out JsonTypeInfo<DayOfTheYear> jsonTypeInfo))
        {
            JsonObjectInfoValues<DayOfTheYear> objectInfo = new JsonObjectInfoValues<DayOfTheYear>
            {
                ObjectCreator = static () => new DayOfTheYear(),

                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => DayOfTheYearPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = () => typeof(DayOfTheYear).GetConstructor(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Array.Empty<Type>(), null),
                SerializeHandler = null
            };

            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<DayOfTheYear>(options, objectInfo);
            // Null here means the options' number handling applies to this type.
            jsonTypeInfo.NumberHandling = null;
        }

        // Marks the metadata as produced by this context, whichever branch built it.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
    /// <summary>
    /// Maps three string members. Each has a null JsonPropertyName, so its JSON name is the
    /// property name passed through whatever naming policy the options hold.
    /// </summary>
    private static JsonPropertyInfo[] DayOfTheYearPropInit(JsonSerializerOptions options)
    {
        // The array length must equal the number of entries filled below. Adding a member means
        // raising this size and using the next index.
        var properties = new JsonPropertyInfo[3];

        // The getter and setter are static casts to DayOfTheYear, so they assume the serializer
        // only passes instances of that type.
        var info0 = new JsonPropertyInfoValues<string> { IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(DayOfTheYear), Converter = null, Getter = static (obj) => ((DayOfTheYear)obj).name, Setter = static (obj, value) => ((DayOfTheYear)obj).name = value, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "name", JsonPropertyName = null, AttributeProviderFactory = () => typeof(DayOfTheYear).GetProperty("name", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null) };
        properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

        // The url string is read and written directly with no converter override. A JSON null sets
        // the property to null.
        var info1 = new JsonPropertyInfoValues<string> { IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(DayOfTheYear), Converter = null, Getter = static (obj) => ((DayOfTheYear)obj).url, Setter = static (obj, value) => ((DayOfTheYear)obj).url = value, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "url", JsonPropertyName = null, AttributeProviderFactory = () => typeof(DayOfTheYear).GetProperty("url", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null) };
        properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

        // type follows the same plain string mapping as name and url.
        var info2 = new JsonPropertyInfoValues<string> { IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(DayOfTheYear), Converter = null, Getter = static (obj) => ((DayOfTheYear)obj).type, Setter = static (obj, value) => ((DayOfTheYear)obj).type = value, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "type", JsonPropertyName = null, AttributeProviderFactory = () => typeof(DayOfTheYear).GetProperty("type", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null) };
        properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);
        return properties;
    }
    /// <summary>
    /// Lazily resolves and caches the metadata for the wrapper type, following the same caching
    /// pattern as DayOfTheYear.
    /// </summary>
    public JsonTypeInfo<DaysOfTheYearResponse> DaysOfTheYearResponse => _DaysOfTheYearResponse ?? (_DaysOfTheYearResponse = (System.Text.Json.Serialization.Metadata.JsonTypeInfo<DaysOfTheYearResponse>)Options.GetTypeInfo(typeof(DaysOfTheYearResponse)));
    private System.Text.Json.Serialization.Metadata.JsonTypeInfo<DaysOfTheYearResponse> Create_DaysOfTheYearResponse(System.Text.Json.JsonSerializerOptions options)
    {
        // A runtime converter for DaysOfTheYearResponse would bypass the data mapping below.
        if (!TryGetTypeInfoForRuntimeCustomConverter<DaysOfTheYearResponse>(options, out JsonTypeInfo<DaysOfTheYearResponse> jsonTypeInfo))
        {
            JsonObjectInfoValues<DaysOfTheYearResponse> objectInfo = new JsonObjectInfoValues<DaysOfTheYearResponse>
            {
                ObjectCreator = static () => new DaysOfTheYearResponse(),

                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => DaysOfTheYearResponsePropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = () => typeof(DaysOfTheYearResponse).GetConstructor(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Array.Empty<Type>(), null),
                SerializeHandler = null
            };

            // The object metadata is built only when no runtime converter claimed the type.
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<DaysOfTheYearResponse>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        // Tags the result with this context even when it came from a runtime converter.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
    /// <summary>
    /// The wrapper exposes one member, data, holding the list of DayOfTheYear entries.
    /// </summary>
    private static JsonPropertyInfo[] DaysOfTheYearResponsePropInit(JsonSerializerOptions options)
    {
        var properties = new JsonPropertyInfo[1];

        // Converter null means the list's converter comes from the options. Each element is then
        // read through DayOfTheYear metadata, so {"data":[{"name":"x"}]} yields a one-item list
        // whose url and type stay null.
        var info0 = new JsonPropertyInfoValues<System.Collections.Generic.List<DayOfTheYear>> { IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(DaysOfTheYearResponse), Converter = null, Getter = static (obj) => ((DaysOfTheYearResponse)obj).data, Setter = static (obj, value) => ((DaysOfTheYearResponse)obj).data = value, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "data", JsonPropertyName = null, AttributeProviderFactory = () => typeof(DaysOfTheYearResponse).GetProperty("data", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(System.Collections.Generic.List<DayOfTheYear>), Array.Empty<Type>(), null) };
        properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
        return properties;
    }
    /// <summary>
    /// Lazily resolves and caches the Distance metadata on first access.
    /// </summary>
    public JsonTypeInfo<Distance> Distance => _Distance ?? (_Distance = (System.Text.Json.Serialization.Metadata.JsonTypeInfo<Distance>)Options.GetTypeInfo(typeof(Distance)));
    private System.Text.Json.Serialization.Metadata.JsonTypeInfo<Distance> Create_Distance(System.Text.Json.JsonSerializerOptions options)
    {
        // Skips the generated member mapping when the options carry a converter for Distance.
        if (!TryGetTypeInfoForRuntimeCustomConverter<Distance>(options, out JsonTypeInfo<Distance> jsonTypeInfo))
        {
            JsonObjectInfoValues<Distance> objectInfo = new JsonObjectInfoValues<Distance>
            {
                ObjectCreator = static () => new Distance(),

                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => DistancePropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = () => typeof(Distance).GetConstructor(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Array.Empty<Type>(), null),
                SerializeHandler = null
            };

            // Builds object metadata from the parameterless creator and the lazy property list.
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<Distance>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        // Records this context as the source of the returned metadata.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
    /// <summary>
    /// Maps a string label and a numeric value.
    /// </summary>
    private static JsonPropertyInfo[] DistancePropInit(JsonSerializerOptions options)
    {
        // Two entries, index 0 for activity and index 1 for distance. The size must match the
        // count of entries assigned.
        var properties = new JsonPropertyInfo[2];

        // activity is a plain string member, named by PropertyName under the options' naming
        // policy.
        var info0 = new JsonPropertyInfoValues<string> { IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(Distance), Converter = null, Getter = static (obj) => ((Distance)obj).activity, Setter = static (obj, value) => ((Distance)obj).activity = value, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "activity", JsonPropertyName = null, AttributeProviderFactory = () => typeof(Distance).GetProperty("activity", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null) };
        properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

        // distance is a double with NumberHandling null, so it follows the options. Under default
        // options {"distance":5.2} sets 5.2, while a quoted "5.2" is rejected.
        var info1 = new JsonPropertyInfoValues<double> { IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(Distance), Converter = null, Getter = static (obj) => ((Distance)obj).distance, Setter = static (obj, value) => ((Distance)obj).distance = value, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "distance", JsonPropertyName = null, AttributeProviderFactory = () => typeof(Distance).GetProperty("distance", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(double), Array.Empty<Type>(), null) };
        properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
        return properties;
    }
    /// <summary>
    /// Lazily resolves and caches the FacebookAccess metadata.
    /// </summary>
    public JsonTypeInfo<FacebookAccess> FacebookAccess => _FacebookAccess ?? (_FacebookAccess = (System.Text.Json.Serialization.Metadata.JsonTypeInfo<FacebookAccess>)Options.GetTypeInfo(typeof(FacebookAccess)));
    private System.Text.Json.Serialization.Metadata.JsonTypeInfo<FacebookAccess> Create_FacebookAccess(System.Text.Json.JsonSerializerOptions options)
    {
        // A runtime converter for FacebookAccess takes over completely when present.
        if (!TryGetTypeInfoForRuntimeCustomConverter<FacebookAccess>(options, out JsonTypeInfo<FacebookAccess> jsonTypeInfo))
        {
            JsonObjectInfoValues<FacebookAccess> objectInfo = new JsonObjectInfoValues<FacebookAccess>
            {
                ObjectCreator = static () => new FacebookAccess(),

                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => FacebookAccessPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = () => typeof(FacebookAccess).GetConstructor(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Array.Empty<Type>(), null),
                SerializeHandler = null
            };

            // Object metadata is built only on the non-converter path.
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<FacebookAccess>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        // Both branches end up attributed to this context.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
    /// <summary>
    /// Maps the token string and its expiry count.
    /// </summary>
    private static JsonPropertyInfo[] FacebookAccessPropInit(JsonSerializerOptions options)
    {
        var properties = new JsonPropertyInfo[2];

        // access_token keeps its underscore name as the JSON key unless a naming policy on the
        // options rewrites it.
        var info0 = new JsonPropertyInfoValues<string> { IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(FacebookAccess), Converter = null, Getter = static (obj) => ((FacebookAccess)obj).access_token, Setter = static (obj, value) => ((FacebookAccess)obj).access_token = value, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "access_token", JsonPropertyName = null, AttributeProviderFactory = () => typeof(FacebookAccess).GetProperty("access_token", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null) };
        properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

        // expires_in is a long, so under default options a JSON value such as 3600 reads directly,
        // while a fractional value like 1.5 cannot be read as a long and fails deserialization.
        var info1 = new JsonPropertyInfoValues<long> { IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(FacebookAccess), Converter = null, Getter = static (obj) => ((FacebookAccess)obj).expires_in, Setter = static (obj, value) => ((FacebookAccess)obj).expires_in = value, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "expires_in", JsonPropertyName = null, AttributeProviderFactory = () => typeof(FacebookAccess).GetProperty("expires_in", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(long), Array.Empty<Type>(), null) };
        properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
        return properties;
    }
    /// <summary>
    /// Lazily resolves and caches the FacebookPaging metadata, using the same cache-on-first-read
    /// pattern as the other public properties.
    /// </summary>
    public JsonTypeInfo<FacebookPaging> FacebookPaging => _FacebookPaging ?? (_FacebookPaging = (System.Text.Json.Serialization.Metadata.JsonTypeInfo<FacebookPaging>)Options.GetTypeInfo(typeof(FacebookPaging)));
    /// <summary>
    /// Follows the same build sequence as the other Create_ methods, with FacebookPagingPropInit
    /// supplying the member list.
    /// </summary>
    private System.Text.Json.Serialization.Metadata.JsonTypeInfo<FacebookPaging> Create_FacebookPaging(System.Text.Json.JsonSerializerOptions options)
    {
        // A converter registered on the options for FacebookPaging short-circuits the generated
        // description.
        if (!TryGetTypeInfoForRuntimeCustomConverter<FacebookPaging>(options, out JsonTypeInfo<FacebookPaging> jsonTypeInfo))
        {
            JsonObjectInfoValues<FacebookPaging> objectInfo = new JsonObjectInfoValues<FacebookPaging>
            {
                ObjectCreator = static () => new FacebookPaging(),

                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => FacebookPagingPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = () => typeof(FacebookPaging).GetConstructor(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Array.Empty<Type>(), null),
                SerializeHandler = null
            };

            // Creates the object metadata bound to these options, again with no fast-path
            // serializer.
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<FacebookPaging>(options, objectInfo);
            // Leaves number handling for FacebookPaging to the options.
            jsonTypeInfo.NumberHandling = null;
        }

        // The assignment happens after the branch, so converter-supplied metadata is tagged too.
        jsonTypeInfo.OriginatingResolver = this;
        // Returns the metadata to the resolver that asked for it. The resolver, not this method,
        // decides whether the result is reused.
        return jsonTypeInfo;
    }
}
