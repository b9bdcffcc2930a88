// Stand-in for Google.Apis.Fitness.v1 (not served by NuGet): the Fitness service with the users.dataset
// aggregate call and the data types it sends and reads. It is built on the served Google.Apis client
// library, so a call is a real HTTP request (POST https://www.googleapis.com/fitness/v1/users/{userId}/
// dataset:aggregate with the request as JSON) through the HttpClient that the service's initializer makes,
// and the JSON answer is read back; a stand-in server can answer it.
using System.Collections.Generic;
using Google.Apis.Discovery;
using Google.Apis.Requests;
using Google.Apis.Services;
using Google.Apis.Util;
using Newtonsoft.Json;

namespace Google.Apis.Fitness.v1
{
    public partial class FitnessService : BaseClientService
    {
        public const string Version = "v1";

        public FitnessService() : this(new Initializer()) { }

        public FitnessService(Initializer initializer) : base(initializer) { Users = new UsersResource(this); }

        public override IList<string> Features => new string[0];
        public override string Name => "fitness";
        public override string BaseUri => BaseUriOverride ?? "https://www.googleapis.com/fitness/v1/users/";
        public override string BasePath => "fitness/v1/users/";

        public virtual UsersResource Users { get; }

        /// <summary>The OAuth 2.0 scopes of the Fitness API that the app asks for.</summary>
        public partial class Scope
        {
            /// <summary>
            /// Only these two scope constants exist here; the client library's Scope class has
            /// more, such as the write scopes.
            /// </summary>
            public static string FitnessActivityRead = "https://www.googleapis.com/auth/fitness.activity.read";
            public static string FitnessSleepRead = "https://www.googleapis.com/auth/fitness.sleep.read";
        }
    }

    public abstract partial class FitnessBaseServiceRequest<TResponse> : ClientServiceRequest<TResponse>
    {
        protected FitnessBaseServiceRequest(IClientService service) : base(service) { }
    }

    public partial class UsersResource
    {
        readonly IClientService service;

        public UsersResource(IClientService service)
        {
            this.service = service;
            Dataset = new DatasetResource(service);
        }

        public virtual DatasetResource Dataset { get; }

        public partial class DatasetResource
        {
            readonly IClientService service;

            public DatasetResource(IClientService service) { this.service = service; }

            /// <summary>Aggregates the user's data points into buckets ("me" is the signed-in user).</summary>
            public virtual AggregateRequest Aggregate(Data.AggregateRequest body, string userId) => new AggregateRequest(service, body, userId);

            public partial class AggregateRequest : FitnessBaseServiceRequest<Data.AggregateResponse>
            {
                public AggregateRequest(IClientService service, Data.AggregateRequest body, string userId) : base(service)
                {
                    UserId = userId;
                    Body = body;
                    InitParameters();
                }

                [RequestParameter("userId", RequestParameterType.Path)]
                public virtual string UserId { get; private set; }

                Data.AggregateRequest Body { get; set; }

                protected override object GetBody() => Body;

                public override string MethodName => "aggregate";
                public override string HttpMethod => "POST";
                public override string RestPath => "{userId}/dataset:aggregate";

                protected override void InitParameters()
                {
                    base.InitParameters();
                    RequestParameters.Add("userId", new Parameter { Name = "userId", IsRequired = true, ParameterType = "path" });
                }
            }
        }
    }
}

namespace Google.Apis.Fitness.v1.Data
{
    public partial class AggregateRequest : IDirectResponseSchema
    {
        /// <summary>
        /// Only these request fields are sent. The client library's AggregateRequest also has
        /// others, such as bucketing by activity type or by session, which this class cannot send.
        /// </summary>
        [JsonProperty("aggregateBy")] public virtual IList<AggregateBy> AggregateBy { get; set; }
        [JsonProperty("bucketByTime")] public virtual BucketByTime BucketByTime { get; set; }
        [JsonProperty("startTimeMillis")] public virtual long? StartTimeMillis { get; set; }
        [JsonProperty("endTimeMillis")] public virtual long? EndTimeMillis { get; set; }
        public virtual string ETag { get; set; }
    }

    public partial class AggregateBy : IDirectResponseSchema
    {
        [JsonProperty("dataTypeName")] public virtual string DataTypeName { get; set; }
        [JsonProperty("dataSourceId")] public virtual string DataSourceId { get; set; }
        public virtual string ETag { get; set; }
    }

    public partial class BucketByTime : IDirectResponseSchema
    {
        [JsonProperty("durationMillis")] public virtual long? DurationMillis { get; set; }
        public virtual string ETag { get; set; }
    }

    public partial class AggregateResponse : IDirectResponseSchema
    {
        [JsonProperty("bucket")] public virtual IList<AggregateBucket> Bucket { get; set; }
        public virtual string ETag { get; set; }
    }

    public partial class AggregateBucket : IDirectResponseSchema
    {
        /// <summary>
        /// The client library's AggregateBucket also reads the bucket's activity and session, which
        /// are dropped here.
        /// </summary>
        [JsonProperty("dataset")] public virtual IList<Dataset> Dataset { get; set; }
        [JsonProperty("startTimeMillis")] public virtual long? StartTimeMillis { get; set; }
        [JsonProperty("endTimeMillis")] public virtual long? EndTimeMillis { get; set; }
        [JsonProperty("type")] public virtual string Type { get; set; }
        public virtual string ETag { get; set; }
    }

    public partial class Dataset : IDirectResponseSchema
    {
        [JsonProperty("dataSourceId")] public virtual string DataSourceId { get; set; }
        [JsonProperty("point")] public virtual IList<DataPoint> Point { get; set; }
        public virtual string ETag { get; set; }
    }

    public partial class DataPoint : IDirectResponseSchema
    {
        /// <summary>
        /// The client library's DataPoint also has fields such as modifiedTimeMillis and
        /// originDataSourceId, which are not read here.
        /// </summary>
        [JsonProperty("dataTypeName")] public virtual string DataTypeName { get; set; }
        [JsonProperty("startTimeNanos")] public virtual long? StartTimeNanos { get; set; }
        [JsonProperty("endTimeNanos")] public virtual long? EndTimeNanos { get; set; }
        [JsonProperty("value")] public virtual IList<Value> Value { get; set; }
        public virtual string ETag { get; set; }
    }

    public partial class Value : IDirectResponseSchema
    {
        /// <summary>
        /// A value's map form (mapVal), which the client library's Value reads, is not read here.
        /// </summary>
        [JsonProperty("intVal")] public virtual int? IntVal { get; set; }
        [JsonProperty("fpVal")] public virtual double? FpVal { get; set; }
        [JsonProperty("stringVal")] public virtual string StringVal { get; set; }
        public virtual string ETag { get; set; }
    }
}
