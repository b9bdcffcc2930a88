/*
 * Extends CloudSyncStatus with two download links, a nullable MyModifiedDate timestamp and a
 * nullable remote file size.
 */
using System;

namespace Diarium
{
    class ICloudSyncStatus : CloudSyncStatus
    {
        public string DownloadUrl { get; set; }
        public string MediaIndexDownloadUrl { get; set; }
        public DateTimeOffset? MyModifiedDate { get; set; }
        public long? RemoteFileSize { get; set; }
    }
}
