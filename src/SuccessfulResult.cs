/*
 * Shared success result, built thread-safely on the first read of Instance.
 */
namespace EditorModule.MessageSystem;

public class SuccessfulResult : CommandResult
{
    private static readonly Lazy<SuccessfulResult> _lazy = new(() => new SuccessfulResult(), true);
    public static SuccessfulResult Instance => _lazy.Value;

    /// <summary>
    /// Protected internal, so subclasses and this assembly can still create other instances.
    /// </summary>
    protected internal SuccessfulResult() { }
}
