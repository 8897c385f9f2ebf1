/*
 * Immutable description of one code-completion entry: a name and a type, plus an optional image
 * path, detail texts, a preselect flag, insertion text and a text edit. A constructor fixes every
 * value, and read-only properties expose them.
 */
using System;
using Avalonia.Controls;

namespace EditorModule.MessageSystem;

/// <summary>
/// Объект, элемент автодополнения
/// Элемент завершения.
/// </summary>
public readonly struct CompletionItem
{
    private readonly Image? _image;
    private readonly string? _imageSource;
    /// <summary>
    /// As with any struct, default(CompletionItem) leaves Name and Type null even though they are
    /// declared non-nullable.
    /// </summary>
    private readonly string _name;
    private readonly string _type;
    private readonly string? _nameDetail;
    private readonly string? _detail;
    private readonly string? _documentation;
    /// <summary>
    /// Nullable, so an unset preference stays distinct from an explicit false.
    /// </summary>
    private readonly bool? _preselect;
    private readonly string? _insertText;
    private readonly TextEdit? _textEdit;

    /// <summary>
    /// Картинка
    /// Filled in only by the obsolete constructor; the full constructor leaves it null.
    /// </summary>
    [Obsolete("Необходимо использовать ImageSource")]
    public Image? Image => _image;

    /// <summary>
    /// Путь к изображению
    /// Every field except Image is optional; null means the value was not given.
    /// </summary>
    public string? ImageSource => _imageSource;
    
    /// <summary>
    /// Имя
    /// </summary>
    public string Name => _name;

    /// <summary>
    /// Тип
    /// </summary>
    public string Type => _type;

    /// <summary>
    /// Тип данных
    /// </summary>
    public string? NameDetail => _nameDetail;

    /// <summary>
    /// Описание
    /// </summary>
    public string? Detail => _detail;

    /// <summary>
    /// Комментарий
    /// </summary>
    public string? Documentation => _documentation;

    /// <summary>
    /// Предварительный выбор
    /// Nullable so that "not given" differs from an explicit false.
    /// </summary>
    public bool? Preselect => _preselect;

    /// <summary>
    /// Вставляемый текст
    /// </summary>
    public string? InsertText => _insertText;

    /// <summary>
    /// Изменение текста
    /// </summary>
    public TextEdit? TextEdit => _textEdit;

    /// <summary>
    /// Sets only the image, name and type; every other property, ImageSource included, stays null.
    /// </summary>
    /// <param name="image">Изображение.</param>
    /// <param name="name">Имя.</param>
    /// <param name="type">Тип.</param>
    [Obsolete("Данный конструктор не использовать, в дальнейшем будет удален")]
    public CompletionItem(Image? image, string name, string type)
    {
        _image = image;
        _name = name;
        _type = type;
        _nameDetail = null;
        _detail = null;
        _documentation = null;
        _preselect = null;
        _insertText = null;
        _textEdit = null;
        _imageSource = null;
    }

    /// <summary>
    /// Leaves the obsolete Image null, so items built here expose their picture only through
    /// ImageSource.
    /// This constructor never sets Image, so new code must use ImageSource.
    /// </summary>
    public CompletionItem(string name, string type, string? imageSource, string? nameDetail, string? detail, string? documentation, bool? preselect, string? insertText, TextEdit? textEdit)
    {
        _image = null;
        _imageSource = imageSource;
        _name = name;
        _type = type;
        _nameDetail = nameDetail;
        _detail = detail;
        _documentation = documentation;
        _preselect = preselect;
        _insertText = insertText;
        _textEdit = textEdit;
    }
}
