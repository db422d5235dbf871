// The tutorials: the menu's hint bubbles (TextOnlyTutorial, in "Merged"), the match's hint sequence (under SoccerField) and the playable "Tutorial" scene.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The hints TextOnlyTutorial, SimpleContorller and TeamsTable start by name, at their index.</summary>
    static readonly string[] TextHints = { "FundTutorialText", "MedalTutorialText", "HourlyGiftTextTutorial", "UpgradeTeamButtonTextTutorial", "UpgradeAimButtonTextTutorial" };

    /// <summary>
    /// "TextOnlyTutorial" (the menu's, sceneName "Menu"): a bubble a hint, its first child the label
    /// (the hint's name as its localization key), a tap on it closing it
    /// (SimpleContorller.textTutorialCompleted); the dimming background under the panel.
    /// </summary>
    static void BuildTextTutorial(GameObject menu)
    {
        var hints = Node("TextOnlyTutorial", menu).AddComponent<TextOnlyTutorial>();
        hints.gameObject.AddComponent<UIPanel>();
        hints.sceneName = "Menu";
        hints.backgroundPanel = Node("background", hints.gameObject, false).AddComponent<UISprite>();
        hints.textes = new TextOnlyTutorial.TextesTutorial[TextHints.Length];
        for (int i = 0; i < TextHints.Length; i++)
        {
            var bubble = ButtonObject(hints.gameObject, TextHints[i]);
            bubble.SetActive(false);
            bubble.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => SimpleContorller.Instance.textTutorialCompleted()));
            Label(bubble, "text", TextHints[i]).gameObject.AddComponent<UILocalize>();
            hints.textes[i] = new TextOnlyTutorial.TextesTutorial { name = TextHints[i], index = i, textTutorialGameObject = bubble };
        }
    }

    /// <summary>The hints of a player's first match, one after another in the sequence MatchSceneTextTutorial.</summary>
    static readonly string[] MatchHints = { "MatchSceneTextTutorial1", "MatchSceneTextTutorial2" };

    /// <summary>
    /// The match's "TextOnlyTutorial" (sceneName "Match", under SoccerField): its one sequence,
    /// MatchSceneTextTutorial, that it starts in each match until every hint is done; a hint a
    /// bubble, hidden until the sequence shows it, its first child the label (the hint's name as
    /// its localization key).
    /// </summary>
    static void BuildMatchHints(GameObject field)
    {
        var hints = Node("TextOnlyTutorial", field).AddComponent<TextOnlyTutorial>();
        hints.sceneName = "Match";
        var sequence = new TextOnlyTutorial.TextesTutorial[MatchHints.Length];
        for (int i = 0; i < MatchHints.Length; i++)
        {
            var bubble = Node(MatchHints[i], hints.gameObject, false);
            var label = Label(bubble, "text", MatchHints[i]);
            label.gameObject.AddComponent<UILocalize>();
            label.alpha = 0;
            sequence[i] = new TextOnlyTutorial.TextesTutorial { name = MatchHints[i], index = i, textTutorialGameObject = bubble };
        }
        hints.sequenceTextes = new[] { new TextOnlyTutorial.SequenceTextesTutorial { name = "MatchSceneTextTutorial", textTutorialGameObject = sequence } };
    }

    /// <summary>
    /// The backend's defaults of the tutorial flags, name and JSON value: the client's own initial
    /// values (ParameterPlayerDataClass), as a new player has done neither tutorial. The menu marks
    /// both done while offline; a player who comes online gets the stored value, or this default.
    /// </summary>
    public static Dictionary<string, string> TutorialFlags()
    {
        var initial = new ParameterPlayerDataClass();
        var flags = new Dictionary<string, string>();
        foreach (var flag in new[] { initial.isTutorialDone, initial.isTextTutorialDone })
            flags.Add(flag.Parameter, flag.LocalValue ? "true" : "false");
        return flags;
    }

    /// <summary>A level-0 team's force (TeamManager.getUpgradeValueOfForce(0)): the discs' mass, as no team is loaded here.</summary>
    const float PuckMass = 1f;

    /// <summary>
    /// "Tutorial": TutorialController (tag TutorialManager; first, so PlayersController wakes in a
    /// tutorial), the field (SoccerField), the hand hints and ActionManager with its one group: the
    /// welcome dialog, a shot of home disc 5 at the ball in front of the far goal with its
    /// one-finger hint and text, a shot from aside with the two-finger hint and its three texts,
    /// and the end dialog that leads back to "Merged".
    /// </summary>
    public static void BuildTutorial()
    {
        var tutorial = Node("TutorialManager");
        tutorial.tag = "TutorialManager";
        var controller = tutorial.AddComponent<TutorialController>();
        var field = Node("SoccerField");
        BuildField(field);
        controller.playerController = field.GetComponentInChildren<PlayersController>();
        foreach (var disc in controller.playerController.Players)
            if (disc.Number != 0) disc.Mass = PuckMass;

        var nut = field.transform.Find("Teams/Home/puck5").gameObject;
        var nutStart = new Vector3(-0.22f, 0, 1.2f);
        var one = Node("One finger", tutorial).AddComponent<OneFingerAnimationHandler>();
        one.spriteRenderer = new List<SpriteRenderer> { Node("hand", one.gameObject).AddComponent<SpriteRenderer>() };
        one.nutGameObject = nut;
        one.ballStartPosition = Point(tutorial, "ball start", nutStart.x, 1.5f).transform;
        one.infoPerAspect = new[] { new AnimationHandler.InfoPerAspect { info = new AnimationHandler.Info { startPosition = nutStart, endPosition = nutStart + Vector3.back * 0.3f, offset = nutStart, startPositionOfNutGameObject = nutStart } } };
        // Off until its step turns it on (its Start reads the disc the first step selected); its
        // own Start leaves currentInfo as the scene sets it.
        var two = Node("Two fingers", tutorial).AddComponent<TwoFingerAnimationHandler>();
        two.enabled = false;
        two.fingersGameObject = new List<Transform> { Node("finger1", two.gameObject).transform, Node("finger2", two.gameObject).transform };
        two.spriteRenderer = new List<SpriteRenderer> { two.fingersGameObject[0].gameObject.AddComponent<SpriteRenderer>(), two.fingersGameObject[1].gameObject.AddComponent<SpriteRenderer>() };
        var nutAside = new Vector3(0.15f, 0, 1.1f);
        two.nutGameObject = nut;
        two.ballStartPosition = Point(tutorial, "ball aside", -0.05f, 1.4f).transform;
        two.currentInfo = new AnimationHandler.Info { startPosition = nutAside, endPosition = nutAside + Vector3.back * 0.3f, offset = nutAside, startPositionOfNutGameObject = nutAside };

        // The step's text is its hint's name (AnimationHandler.name, "Shoot"), shown by ActionManager's fade.
        var shoot = TutorialStep(one);
        shoot.hasAnimationHandlerScript = true;
        shoot.ballTransform = controller.playerController.Players[10].transform;
        shoot.hasText = true;
        shoot.textDialog = new[] { TextDialog(tutorial, "Shoot text", one.name) };
        // The two-finger step's dialogs, in the order ActionManager and ReArrangePosition read them:
        // the touch, the turn with a second finger, the miss.
        var turn = TutorialStep(two);
        turn.hasAnimationHandlerScript = true;
        turn.ballTransform = shoot.ballTransform;
        turn.hasText = true;
        turn.textDialog = new[] { TextDialog(tutorial, "Touch text", "Touch"), TextDialog(tutorial, "Turn text", "Turn"), TextDialog(tutorial, "Missed text", "Missed") };
        var welcome = TutorialStep(one);
        welcome.hasTutorialShowPanel = welcome.isWellcomeShowPanel = true;
        var end = TutorialStep(one);
        end.hasTutorialShowPanel = true;

        var actions = Node("ActionManager").AddComponent<ActionManager>();
        actions.actionStates = new[] { new ActionManager.ActionsDictionary { name = "Tutorial", tutorialMode = ActionManager.TutorialMode.TutorialScene, value = new[] { welcome, shoot, turn, end } } };
    }

    /// <summary>A dialog of a step: its parent and the label, hidden until the step fades it in; the text is the same in each language.</summary>
    static ActionManager.TextDialog TextDialog(GameObject tutorial, string name, string text)
    {
        var parent = Node(name, tutorial);
        var label = Label(parent, "label");
        label.alpha = 0;
        return new ActionManager.TextDialog { dialogParent = parent, label = label, textEn = text, textFa = text };
    }

    /// <summary>A step: its hint (startTutorial hands every step's hint the control) and empty lists, as a struct in an array gets no scene defaults.</summary>
    static ActionManager.Actions TutorialStep(AnimationHandler hint)
    {
        return new ActionManager.Actions
        {
            animationHandlerScript = hint,
            textDialog = new ActionManager.TextDialog[0],
            animatedGameObject = new GameObject[0],
            animatorOfGameObject = new Animator[0],
            enabledObjects = new List<GameObject>(),
            disabledObjects = new List<GameObject>()
        };
    }
}
