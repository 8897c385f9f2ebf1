/*
 * Contract for sending an ErrorResult, which typed message channels also fulfil.
 */
namespace EditorModule.MessageSystem;

public interface IErrorMessageChannel
{
    ValueTask Send(ErrorResult error);
}
