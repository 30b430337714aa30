namespace Assets.scripts.Utility
{
    /// <summary>
    /// What an error dialog's button asks the scene's OnSystemError_Handler to do.
    /// </summary>
    public enum ErrorCategory
    {
        Ethernet,
        Server,
        Danger,
        Bug,
        Update,
        Scene,
        Warning,
        Printer,
        Password,
        Gift,
        Settings
    }
}
