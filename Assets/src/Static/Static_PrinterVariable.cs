namespace Static
{
    /// <summary>
    /// State of the receipt printer, kept up to date from the printer's callbacks.
    /// </summary>
    public static class Static_PrinterVariable
    {
        // How the printer library reaches the printer (the number it is given).
        public enum PrinterCommunication
        {
            Bluetooth = 1
        }

        public static PrinterCommunication CommunicationMode { get; set; } = PrinterCommunication.Bluetooth;
        public static bool IsConnected { get; set; }
        public static bool HasError { get; set; }
    }
}
