/*
 * Pairs an error category with a numeric value and counts as empty when the category is None,
 * whatever the value. ToString prints the category name followed by Value in at least four
 * uppercase hex digits, so a Value of 26 becomes "001A".
 */
namespace EditorModule.MessageSystem;

public readonly struct ErrorCode
{
    public ErrorCategory Category { get; }

    public int Value { get; }

    public bool IsEmty => Category == ErrorCategory.None;

    public ErrorCode(ErrorCategory category, int value)
    {
        Category = category;
        Value = value;
    }

    /// <summary>
    /// Текстовое представление кода ошибки
    /// </summary>
    public override string ToString()
    {
        return $"{Category}{Value:X4}";
    }
}
