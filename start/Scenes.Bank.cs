// The bank part of the menu: BankContorller with its coin and medal rows, and the store purchase side.
using UnityEngine;

public static partial class Scenes
{
    static void BuildBank(GameObject menu)
    {
    }
}
