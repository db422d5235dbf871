/*
 * Holds a user id paired with a long timestamp, as a serializable record.
 */
using Newtonsoft.Json;
using System;

[Serializable]
public class BanOpponentClass
{
    public string UserId;
    public long TimeStamp;


}
