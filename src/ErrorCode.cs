/*
 * Pairs an error category with a numeric value and counts as empty when the category is None,
 * whatever the value. ToString prints the category name followed by Value in at least four
 * uppercase hex digits, so a Value of 26 becomes "001A".
 */
namespace EditorModule.MessageSystem;

/// <summary>
/// Представляет код ошибки .
/// </summary>
public readonly struct ErrorCode
{
    /// <summary>
    /// Категория ошибки.
    /// </summary>
    public ErrorCategory Category { get; }
    
    /// <summary>
    /// Значение ошибки.
    /// </summary>
    public int Value { get; }
    
    /// <summary>
    /// Значение ошибки пусто.
    /// </summary>
    public bool IsEmty => Category == ErrorCategory.None;

    /// <summary>
    /// Инициализировать код ошибки.
    /// </summary>
    /// <param name="category">Категория ошибки</param>
    /// <param name="value">Порядковый номер ошибки.</param>
    public ErrorCode(ErrorCategory category, int value)
    {
        // A category of None marks the code as empty, whatever Value holds.
        Category = category;
        Value = value;
    }

    /// <summary>
    /// Текстовое представление кода ошибки
    /// Преобразует в строку виде категория+значение в шестадцетиричной кодировке
    /// </summary>
    /// <returns>Строковое представление ошибки.</returns>
    public override string ToString()
    {
        // Value is written as at least four uppercase hex digits, so 26 becomes 001A after the
        // category name.
        return $"{Category}{Value:X4}";
    }
}
