/*
 * An exception type with only a parameterless constructor, carrying no custom message.
 */
using System;

namespace MeltaRo
{
    sealed class SyncUserCancelException : Exception
    {
        public SyncUserCancelException() : base() { }
    }
}
