// Stands in for the UI-controller package's controller and its demo's base (UIControllerDemo/UIControllerExample8 derives from it): Show activates the object, Hide deactivates it.
using UnityEngine;

namespace UIControllerDemo
{
    public class UIController : MonoBehaviour
    {
        public virtual void Show() { gameObject.SetActive(true); }
        public virtual void Hide() { gameObject.SetActive(false); }
    }

    public class UIControllerExample : UIController { }
}
