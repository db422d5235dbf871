/*
 * A root UI controller that, when shown, shows itself through the base class and then deactivates
 * the game objects of the child UIControllers found under it. It also has private helpers that
 * find a child controller by transform path and show or hide it, doing nothing when no controller
 * is found.
 */
using UnityEngine;

namespace UIControllerDemo
{
    /// <summary>
    /// Root UI controller,
    /// </summary>
    public class UIControllerExample8 : UIControllerExample
    {
		
        public override void Show()
        {
            base.Show();

            // GetComponentsInChildren also returns the component on this object itself, and by
            // default only active objects, hence the check below.
            var uiControllers = this.GetComponentsInChildren<UIController>();
			
            foreach (var uiController in uiControllers)
            {
                if (uiController != this)
                {
                    uiController.gameObject.SetActive(false);
                }
            }
        }

        private void ShowChild(string path)
        {
            var child = this.GetChild(path);

            if (child == null) // can be null 
            {
                return;
            }

            child.Show();
        }

        private void HideChild(string path)
        {
            var child = this.GetChild(path);

            if (child == null) // can be null 
            {
                return;
            }

            child.Hide();
        }

        private UIController GetChild(string path)
        {
            // transform.Find takes a path relative to this transform, such as "Panel/Child". A
            // missing path or a found object with no UIController both give null.
            var child = transform.Find(path);

            if (child == null)
            {
                return null;
            }

            return child.GetComponent<UIController>();
        }
    }
}
