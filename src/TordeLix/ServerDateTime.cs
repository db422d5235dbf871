using System;

namespace TordeLix
{
    /// <summary>
    /// The server's clock, as infrastructure/currentdate answers it.
    /// </summary>
    [Serializable]
    public class ServerDateTime
    {
        /// <summary>Unix time in seconds.</summary>
        public long Timestamp;
        public string Date;
    }
}
