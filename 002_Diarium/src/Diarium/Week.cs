/*
 * Holds a week's first day and its month as two public DateTime fields, with no logic of its own.
 */
using MeltaRo;
using System;
using Android.Content;
using Android.Provider;
using Android.Systems;
using System.Text.Json.Serialization;

namespace Diarium
{
    public class Week
    {
        public DateTime FirstDay, Month;
    }
}
