/*
 * Parses the part of a URL after its first '?' (or after its first '#' when there is no '?') into
 * a key/value dictionary, and Get returns null for absent keys.
 */
using System;
using System.Collections.Generic;

namespace MeltaRo
{
    public class ParsedWebQuery
    {
        public Dictionary<string, string> Properties { get; set; }
        public ParsedWebQuery(Uri uri) : this(uri.ToString())
        {}
        public ParsedWebQuery(string url)
        {
            Properties = new Dictionary<string, string>();
            if (string.IsNullOrWhiteSpace(url)) return;
            int questionStart = url.IndexOf('?');
            if (questionStart < 0) questionStart = url.IndexOf('#');
            // Stops when there is no separator or it is the last character, as in "a?", leaving
            // Properties empty.
            if (questionStart < 0 || url.Length - 1 < questionStart + 1) return;

            var queries = url.Substring(questionStart + 1).Split('&');
            foreach (var query in queries)
            {
                // A limit of 2 keeps "k=a=b" as k → "a=b", while pieces without '=' are skipped.
                var split = query.Split(new char[] { '=' }, 2);
                if (split.Length == 2)
                    Properties[split[0]] = split[1];
            }
        }
        public string? Get(string key)
        {
            if (Properties.TryGetValue(key, out var result))
                return result;
            else
                return null;
        }
    }
}
