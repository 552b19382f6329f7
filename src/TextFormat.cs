/*
 * Text formatting options, declared as a flags enum for combining.
 */
using System;

[Flags]
public enum TextFormat
{
    None,
    Header,
    Complete,
    Task,
}
