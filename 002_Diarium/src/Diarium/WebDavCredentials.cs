/*
 * Plain holder of three settable strings, a URL, user name and password, with no validation or
 * behavior of its own.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Android.OS;
using Android.Webkit;
using Dropbox.Api;
using Dropbox.Api.Files;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Drive.v3;
using MeltaRo;
using Environment = System.Environment;
using File = Java.IO.File;
using String = System.String;

namespace Diarium
{
    public class WebDavCredentials
    {
        /// <summary>
        /// No format is checked; any string, including empty or null, is accepted.
        /// </summary>
        public string URL { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
