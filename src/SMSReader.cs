/*
 * Forwards a received code and the assigned codeBox input to Market.mymarket.
 */
using UnityEngine;
using UnityEngine.UI;

public class SMSReader : MonoBehaviour
{
    public UIInput codeBox;
    public void MessageReceived(string code)
    {
        Market.mymarket.SMSReader_MessageReceived(code, codeBox);
    }
}
