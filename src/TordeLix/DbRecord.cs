using System;

namespace TordeLix
{
    /// <summary>
    /// Base of the records the server sends (UserModel, Score, Package); no member of it is read.
    /// </summary>
    [Serializable]
    public abstract class DbRecord<T>
    {
    }
}
