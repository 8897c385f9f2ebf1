/*
 * Base that a plugin overrides to supply its view locator, message consumers and document
 * factories; every member has an empty or null default.
 */
using System.Collections.Generic;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Controls.Templates;

namespace EditorModule.MessageSystem;

/// <summary>
/// Создает обработчиков сообщения плагина
/// Представляет точку компоновки плагина.
/// </summary>
public abstract class PluginCompositionRoot
{
    /// <summary>
    /// Шаблон обработчика отображения документов плагина
    /// </summary>
    [Obsolete("см. ViewLocator")]
    public virtual IDataTemplate? ViewLocatorNew => null;

    /// <summary>
    /// Falls back to the obsolete ViewLocatorNew, so plugins that override only the old member
    /// still supply a locator.
    /// Derived types override ViewLocator; the default falls back to this obsolete property, which
    /// is null unless overridden.
    /// </summary>
    public virtual IDataTemplate? ViewLocator => ViewLocatorNew;

    /// <summary>
    /// Получение обработчиков сообщений
    /// </summary>
    /// <returns>Перечисление <see cref="IMessageConsumer"/>.</returns>
    [Obsolete("см. GetMessageConsumersV2()")]
    public virtual IEnumerable<MessageConsumer> GetMessageConsumers()
    {
        yield break;
    }

    public virtual IEnumerable<IMessageConsumer> GetMessageConsumersV2()
    {
        // By default this chains to the obsolete method, which yields nothing unless overridden.
        return GetMessageConsumers();
    }

    /// <summary>
    /// Получение обработчиков документов
    /// </summary>
    /// <returns>Перечисление <see cref="IDocumentFactory"/>.</returns>
    public virtual IEnumerable<IDocumentFactory> GetDocumentFactory()
    {
        yield break;
    }

    public virtual IEnumerable<IDocumentFactoryV2> GetDocumentFactoryV2()
    {
        // Cast is lazy: an item that does not implement IDocumentFactoryV2 throws
        // InvalidCastException only when enumeration reaches it.
        return GetDocumentFactory().Cast<IDocumentFactoryV2>();
    }
}
