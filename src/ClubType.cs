/// <summary>
/// Kind of an event club (EventClubClass.ClubTypeId). Fans pick among Fan clubs; Sponsor clubs are
/// never offered nor given to bots.
/// </summary>
public enum ClubType
{
    Fan = 1,
    Sponsor = 2
}
