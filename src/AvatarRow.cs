/*
 * Stores the avatar ID given to SetData and passes it to the controller's Select when this row is
 * selected.
 */
using UnityEngine;

public class AvatarRow : MonoBehaviour {


    public AvatarSeletionController controller;
    public int ID;

    public void SetData(int id)
    {
        ID = id;
    }

    public void Select()
    {
        controller.Select(ID);
    }
}
