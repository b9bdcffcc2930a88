/*
 * Exception type that carries only a message and is visible only inside its own assembly.
 */
using System;

namespace Diarium;

internal sealed class MigrationException : Exception
{
    public MigrationException(string message) : base(message) { }
}
