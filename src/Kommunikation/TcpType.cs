/*
 * Chooses whether the TCP endpoint acts as the server or the client.
 */
namespace ParameterTool.Kommunikation
{
    public enum TcpType
    {
        Server,
        Client,
    }
}
