/*
 * An empty MonoBehaviour: Start, Update and Exit do nothing.
 */
using UnityEngine;

public class PanelsManager : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    public void Exit()
    {
    }
}
