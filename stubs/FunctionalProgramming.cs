/*
 * Stand-in for the maker's FunctionalProgramming library, which no registry serves: an optional
 * value and a memoizing function wrapper, with only the members that the library's files call.
 */
namespace FunctionalProgramming;

/// <summary>
/// A value that may be missing; a null value is the empty option.
/// </summary>
public readonly struct Option<T> where T : class
{
    private readonly T? _value;

    internal Option(T? value) => _value = value;

    public Option<TResult> Map<TResult>(Func<T, TResult?> map) where TResult : class
        => _value is null ? default : new Option<TResult>(map(_value));

    public Option<T> Where(Func<T, bool> predicate)
        => _value is not null && predicate(_value) ? this : default;

    public Option<T> Tap(Action<T> action)
    {
        if (_value is not null) action(_value);
        return this;
    }

    public TResult Match<TResult>(Func<T, TResult> some, Func<TResult> none)
        => _value is null ? none() : some(_value);

    public T GetOrElse(Func<T> orElse) => _value ?? orElse();

    public T? Unwrap() => _value;
}

public static class OptionExtensions
{
    public static Option<T> AsOption<T>(this T? value) where T : class => new(value);

    /// <summary>
    /// Calls the function once per argument and keeps its result, null included.
    /// </summary>
    public static Func<TArg, TResult> Memoize<TArg, TResult>(this Func<TArg, TResult> function) where TArg : notnull
    {
        var results = new Dictionary<TArg, TResult>();
        return argument =>
        {
            lock (results)
            {
                if (!results.TryGetValue(argument, out var result))
                {
                    result = function(argument);
                    results.Add(argument, result);
                }
                return result;
            }
        };
    }
}
