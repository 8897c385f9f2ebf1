using Avalonia.Controls;

namespace EditorModule.MessageSystem;

/// <summary>
/// Элемент завершения.
/// </summary>
public readonly struct CompletionItem
{
    /// <summary>
    /// Filled in only by the obsolete constructor; the full constructor leaves it null.
    /// </summary>
    [Obsolete("Необходимо использовать ImageSource")]
    public Image Image { get; }

    /// <summary>
    /// Every field except Image is optional; null means the value was not given.
    /// </summary>
    public string? ImageSource { get;}

    public string? Name { get; }

    public string? Type { get; }

    public string? NameDetail { get; }

    public string? Detail { get; }

    public string? Documentation { get; }

    /// <summary>
    /// Nullable so that "not given" differs from an explicit false.
    /// </summary>
    public bool? Preselect { get; }

    public string? InsertText { get; }

    public TextEdit? TextEdit { get; }

    /// <param name="image">Изображение.</param>
    /// <param name="name">Имя.</param>
    /// <param name="type">Тип.</param>
    [Obsolete("Данный конструктор не использовать, в дальнейшем будет удален")]
    public CompletionItem(Image image, string name, string type)
    {
        Image = image;
        Name = name;
        Type = type;
    }

    /// <summary>
    /// This constructor never sets Image, so new code must use ImageSource.
    /// </summary>
    public CompletionItem(string? name, string? type, string? imageSource, string? nameDetail,
        string? detail, string? documentation, bool? preselect, string? insertText,
        TextEdit? textEdit)
    {
        ImageSource = imageSource;
        Name = name;
        Type = type;
        NameDetail = nameDetail;
        Detail = detail;
        Documentation = documentation;
        Preselect = preselect;
        InsertText = insertText;
        TextEdit = textEdit;
    }
}
