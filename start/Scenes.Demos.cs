// The demo scripts' scene, "Demos": the UI-controller demo root, LetterboxCamera's food tracker and game manager on one dragon, the upgrade-tree test, UATest's event and the Listener behind a drop trigger.
using System.Reflection;
using LetterboxCamera;
using UIControllerDemo;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// "Demos": UIControllerExample8 with two child controllers; the dragon whose fruit and meat
    /// FoodTracker's two texts show and GameManager checks; UpgradeItemsTestClass, its bar the blank
    /// named after its field; UATest, whose event the inspector wires to Listener.method1; Listener,
    /// whose EventTrigger's drop entry calls DropEventMethod.
    /// </summary>
    public static void BuildDemos()
    {
        var demos = Node("Demos");
        var controllers = Node("UIControllerExample8", demos);
        controllers.AddComponent<UIControllerExample8>();
        Node("Child1", controllers).AddComponent<UIControllerExample>();
        Node("Child2", controllers).AddComponent<UIControllerExample>();

        var dragon = Node("Dragon", demos).AddComponent<DragonClass>();
        var tracker = Node("FoodTracker", demos).AddComponent<FoodTracker>();
        tracker.dragon = dragon;
        tracker.textPieces = new[] { Node("Text", tracker.gameObject).AddComponent<Text>(), Node("Text", tracker.gameObject).AddComponent<Text>() };
        Node("GameManager", demos).AddComponent<GameManager>().player = dragon;

        Node("UpgradeItemsTestClass", demos).AddComponent<UpgradeItemsTestClass>();

        var listener = Node("Listener", demos).AddComponent<Listener>();
        var drop = new EventTrigger.Entry();
        drop.callback.AddListener(listener.DropEventMethod);
        listener.gameObject.AddComponent<EventTrigger>().triggers.Add(drop);
        var customEvent = new CustomEvent();
        customEvent.AddListener(listener.method1);
        typeof(UATest).GetField("_customEvent", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Node("UATest", demos).AddComponent<UATest>(), customEvent);
    }
}
