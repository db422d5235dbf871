// Stand-in for Photon PUN's serialization-view types, which src/ADSDefines1.cs names in IPunObservable; nothing calls their members.
public class PhotonStream
{
}

public struct PhotonMessageInfo
{
}
