/*
 * Data shapes for the Google Fit sessions query and for the dataset aggregate request and
 * response; the lowercase property names match the JSON keys, and the client serializes them
 * through GoogleJsonContext.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization.Metadata;

namespace Diarium;

internal sealed class GoogleSessions
{
    #region Properties

    /// <summary>
    /// May be null when the response has no sessions; the client falls back to an empty list.
    /// </summary>
    public List<Session> session { get; set; }

    #endregion
}

internal sealed class Session
{
    #region Properties

    public long startTimeMillis { get; set; }

    public long endTimeMillis { get; set; }

    #endregion
}


internal sealed class AggregateBy
{
    #region Properties

    /// <summary>
    /// Names the metric to aggregate; the client requests step count deltas.
    /// </summary>
    public string? dataTypeName { get; set; }

    #endregion
}

internal sealed class BucketByTime
{
    #region Properties

    /// <summary>
    /// The client sets one day, 86,400,000 ms, so a one-day request yields a single bucket.
    /// </summary>
    public long durationMillis { get; set; }

    #endregion
}

internal sealed class AggregateRequest
{
    #region Properties

    public List<AggregateBy>? aggregateBy { get; set; }

    public BucketByTime? bucketByTime { get; set; }

    /// <summary>
    /// Unix time in milliseconds; the client sets endTimeMillis to the start plus one day.
    /// </summary>
    public long startTimeMillis { get; set; }

    public long endTimeMillis { get; set; }

    #endregion
}

internal sealed class GoogleBucket
{
    #region Properties

    public List<GoogleDataset>? dataset { get; set; }

    #endregion
}

internal sealed class GoogleDataset
{
    #region Properties

    public List<GooglePoint>? point { get; set; }

    #endregion
}

internal sealed class GooglePoint
{
    #region Properties

    public List<GoogleValue>? value { get; set; }

    #endregion
}

internal sealed class AggregateResponse
{
    #region Properties

    public List<GoogleBucket>? bucket { get; set; }

    #endregion
}

internal sealed class GoogleValue
{
    #region Properties

    /// <summary>
    /// Holds the step total that the client reads from the first value.
    /// </summary>
    public int intVal { get; set; }

    #endregion
}
