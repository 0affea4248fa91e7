namespace Assets.scripts.Utility
{
    /// <summary>
    /// How a popup or error dialog is styled.
    /// </summary>
    public enum ErrorSeverity
    {
        Info,
        Success,
        Warning,
        Danger
    }

    /// <summary>
    /// What the error dialog's action button does; each scene's OnSystemError_Handler decides.
    /// </summary>
    public enum ErrorCategory
    {
        Ethernet,
        Server,
        Danger,
        Warning,
        Printer,
        Password,
        Update,
        Gift,
        Settings,
        Bug
    }
}
