/*
 * Severity passed to popups and error dialogs along with their message.
 */
namespace Assets.scripts.Utility
{
    public enum ErrorSeverity
    {
        Info,
        Warning,
        Success,
        Danger
    }
}
