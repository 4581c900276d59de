/*
 * Selects whether communication runs over a serial port or TCP.
 */
namespace ParameterTool
{
    public enum Comm
    {
        SerialPort,
        TCP,
    }
}
