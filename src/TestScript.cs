/*
 * Test behaviour that joins a Photon SQL lobby named "gameLobby" two seconds after Start, then
 * logs each frame whether the connected client is in a room.
 */
using UnityEngine;

public class testScript : MonoBehaviour
{
    [SerializeField]
    public AchievmentData[] AchievemetnsData = new AchievmentData[2]; 
    public void Start()
    {
        // Invoke finds the method by its string name, so renaming JoinLobby without updating this
        // string stops the call.
        Invoke("JoinLobby", 2f);
    }

    void JoinLobby()
    {
        PhotonNetwork.JoinLobby(new TypedLobby("gameLobby", LobbyType.SqlLobby));       
    }

    void Update()
    {
        if (PhotonNetwork.connected)
            print(PhotonNetwork.inRoom);
    }
}
