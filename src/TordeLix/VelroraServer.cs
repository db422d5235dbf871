namespace TordeLix
{
    /// <summary>
    /// Which backend a RequestBuilder addresses: the market's core server or its prediction server.
    /// </summary>
    public enum VelroraServer
    {
        Core,
        Prediction
    }
}
