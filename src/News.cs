/*
 * Holds one news item: its ID, game version, message, whether it is forced, and an optional
 * action; the empty constructor allows field-by-field filling.
 */
using UnityEngine;

public class News
{
    public int NewsID;
    public int GameVersion;
    public MessageStruct Message;
    public bool Force;
    public NewsActionStruct Action;

    public News()
    {

    }
    public News(int _newsID, int _gameVersion, MessageStruct _messageStruct, bool _force, NewsActionStruct _action)
    {
        NewsID = _newsID;
        GameVersion = _gameVersion;
        Message = _messageStruct;
        Force = _force;
        Action = _action;
    }
}
