// The tools' scenes: "TestSdk" (the backend console, with the Photon test buttons on its Photon panel), "PhotonReporter" (the room monitor) and "Exporters" (the catalogue and team-upgrade exporters); each brings the persistent managers when no scene made them yet.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// TestSdk: its inputs, toggles and panels are the blanks named after its fields. The Photon
    /// panel, hidden until Side_Photon shows it, carries the Photon test buttons (TestNetworkBtns,
    /// which connect when shown, and testScript, which joins the game lobby 2 s later).
    /// </summary>
    public static void BuildTestSdk()
    {
        if (GameObject.Find("dont destroy") == null) BuildPersistent();
        var sdk = Node("TestSdk").AddComponent<TestSdk>();
        sdk.PhotonPanel = Node("PhotonPanel", sdk.gameObject, false);
        sdk.PhotonPanel.AddComponent<TestNetworkBtns>();
        sdk.PhotonPanel.AddComponent<testScript>();
    }

    /// <summary>PhotonReporter: its texts are blanks named after its fields; a room's row is a prefab with a background image.</summary>
    public static void BuildPhotonReporter()
    {
        if (GameObject.Find("dont destroy") == null) BuildPersistent();
        var reporter = Node("PhotonReporter").AddComponent<PhotonReporter>();
        reporter.RoomListRow = PlayerLoop.BuildPrefab(() =>
        {
            var row = new GameObject("Room row");
            row.AddComponent<Image>();
            row.AddComponent<PhotonReporterRow>();
            return row;
        }).GetComponent<PhotonReporterRow>();
    }

    /// <summary>
    /// "Exporters": SqlDataCreator, whose buttons write the goods catalogue to the desktop, and
    /// CreateJsonFromItems, whose Run writes the team upgrades there.
    /// </summary>
    public static void BuildExporters()
    {
        if (GameObject.Find("dont destroy") == null) BuildPersistent();
        var exporters = Node("Exporters");
        Node("SqlDataCreator", exporters).AddComponent<SqlDataCreator>();
        Node("CreateJsonFromItems", exporters).AddComponent<CreateJsonFromItems>();
    }
}
