/*
 * Value that identifies a channel by component id, component name and channel id, and can serve as
 * a dictionary or set key.
 */
using System;

namespace EditorModule.MessageSystem;

/// <summary>
/// Представляет расположение канала в компоненте.
/// </summary>
public readonly struct ChannelLocation : IEquatable<ChannelLocation>
{
    /// <summary>
    /// Equality compares all three fields, with strings compared ordinally and so case-sensitively.
    /// </summary>
    public string ComponentId { get; }

    public string ComponentName { get; }

    public int ChannelId { get; }

    public ChannelLocation(string componentId, string componentName, int channelId)
    {
        ComponentId = componentId;
        ComponentName = componentName;
        ChannelId = channelId;
    }

    public static bool operator ==(ChannelLocation location1, ChannelLocation location2) 
        => location1.Equals(location2);

    public static bool operator !=(ChannelLocation location1, ChannelLocation location2) 
        => !location1.Equals(location2);

    /// <summary>
    /// Ordinal, case-sensitive comparison, so "Editor" and "editor" are different locations; two
    /// null strings, as in a default instance, compare equal.
    /// </summary>
    public bool Equals(ChannelLocation other)
    {
        // Ordinal comparison keeps equality in line with GetHashCode, which hashes the strings by
        // their default ordinal hash.
        return String.Equals(ComponentId, other.ComponentId, StringComparison.Ordinal)
               && String.Equals(ComponentName, other.ComponentName, StringComparison.Ordinal)
               && ChannelId == other.ChannelId;
    }

    public override bool Equals(object? obj)
    {
        return obj is ChannelLocation other && Equals(other);
    }

    /// <summary>
    /// Combines the same three fields that Equals compares, so equal locations always hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        // Matches Equals, so the struct can be used as a dictionary key.
        return HashCode.Combine(ComponentId, ComponentName, ChannelId);
    }
}
