/*
 * On Awake, publishes itself as the static instance and hides SoccerField, leaving SoccerMenu
 * unchanged.
 */
using UnityEngine;

public class SceneActivator : MonoBehaviour {

    public static SceneActivator instance;
    public GameObject SoccerMenu;
    public GameObject SoccerField;

    public void Awake()
    {
        instance = this;
        SoccerField.SetActive(false);
    }
}
