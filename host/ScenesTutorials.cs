// The castle level's tutorials and notifications: their managers, their widgets on the HUD, and the
// composer that shows them.
using System.Linq;
using Ui;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The tutorial manager with its tap gesture and the combat side tutorial's panel, the notify
        /// manager with its four notifications, and a composer beside the player: it shows the gesture on
        /// the attack button and waits for it, opens the side tutorial, takes it to its second step, and
        /// shows each notification.
        /// </summary>
        private static void BuildTutorials()
        {
            // Takes the first UIHudWindow found under any of the scene roots, inactive ones
            // included; First throws if no root holds one, so the HUD has to exist before this
            // runs.
            Transform hud = roots.Select(r => r.GetComponentInChildren<UIHudWindow>(true)).First(w => w != null).transform;

            var tutorials = Add<TutorialManager>(Make("TutorialManager"));
            GameObject tapGesture = UiPrefab("TapGesture");
            UISprite hand = Widget<UISprite>("Hand", tapGesture.transform);
            hand.SetDimensions(64, 64);
            // The hand is created at 64 by 64, and pressedSize gives the gesture a second size of
            // 48 by 48.
            Add<TutorialTapGesture>(tapGesture, "handSprite", hand, "pressedSize", new Vector2(48f, 48f));
            // The panel is placed at x 300 under the HUD, the side that onRightSide marks for the
            // combat tutorial below.
            GameObject panel = Make("SideTutorial", new Vector3(300f, 0f, 0f), hud);
            // The button reaches the manager through the method name
            // OnSideTutorialNextButtonClick; the skip button further down is built the same way
            // and is also handed to the manager.
            TapButton("SideTutorialNextButton", panel.transform, tutorials, "OnSideTutorialNextButtonClick");
            // The composer advances the combat tutorial once, from the first of these three steps
            // to the second.
            object[] steps =
            {
                Data(typeof(TutorialManager), "SideTutorialStepStruct", "text", "Tap the attack button to strike the enemy you face.", "spriteName", "GUI_tutorial_attack"),
                Data(typeof(TutorialManager), "SideTutorialStepStruct", "text", "Swipe to strike from that side.", "spriteName", "GUI_tutorial_swipe"),
                Data(typeof(TutorialManager), "SideTutorialStepStruct", "text", "Tap the parry icon when it shows to parry.", "spriteName", "GUI_tutorial_parry"),
            };
            // Maps the Tap id to the gesture prefab's TutorialTapGesture; the ShowTapGesture step
            // asks for the gesture by this id.
            Engine.SetField(tutorials, "gesturesSetup", new[] { Data(typeof(TutorialManager), "GestureInspectorStruct", "id", TutorialManager.GesturesEnum.Tap, "prefab", tapGesture.GetComponent<TutorialTapGesture>()) });
            Engine.SetField(tutorials, "gesturesContainer", Make("Gestures", Vector3.zero, hud).transform);
            // Registers the steps under TutorialID.Combat, the id the ShowCombatTutorial step
            // opens.
            Engine.SetField(tutorials, "sideTutorials", new[] { Data(typeof(TutorialManager), "SideTutorialInspectorData", "id", TutorialManager.TutorialID.Combat, "onRightSide", true, "steps", steps) });
            Engine.SetField(tutorials, "sideTutorialContainer", panel);
            Engine.SetField(tutorials, "sideTutorialTextLabel", Widget<UILabel>("SideTutorialText", panel.transform));
            Engine.SetField(tutorials, "sideTutorialImage", Widget<UISprite>("SideTutorialImage", panel.transform));
            Engine.SetField(tutorials, "sideTutorialSkipButton", TapButton("SideTutorialSkipButton", panel.transform, tutorials, "OnSideTutorialSkipButtonClick").gameObject);

            // The push label slides to y 200 in 0.3 s; with the tween disabled and the object
            // inactive, it stays hidden until a notification plays it.
            var push = Widget<UILabel>("PushNotification", hud).gameObject.AddComponent<TweenPosition>();
            push.to = new Vector3(0f, 200f, 0f);
            push.duration = 0.3f;
            push.enabled = false;
            push.gameObject.SetActive(false);
            // The top, center and custom notifications share one fade setup from Notification.
            TweenAlpha top = Notification("TopNotification", hud);
            TweenAlpha center = Notification("CenterNotification", hud);
            TweenAlpha custom = Notification("CustomNotification", hud);
            // A 1 by 1 texture is registered under a path ending in CastleMap, the resource name
            // the custom notification step asks for.
            var map = Engine.CreatePrefab("CastleMap").AddComponent<UITexture>();
            map.mainTexture = new Texture2D(1, 1) { name = "CastleMap" };
            Engine.AddResource("HUD/CustomNotification/CastleMap", map);
            // The push, center and custom notifications each get 2 seconds here; the top one gets
            // no time here, and its step passes 3 seconds.
            Add<NotifyManager>(Make("NotifyManager"), "simplePushNotification", Add<UISimplePushNotification>(push.gameObject, "textLabel", push.GetComponent<UILabel>(), "slideTween", push, "offViewDistance", 600f),
                "simplePushNotificationTime", 2f, "topNotificationTween", top, "topNotificationTextLabel", Widget<UILabel>("TopNotificationText", top.transform),
                "centerNotificationTween", center, "centerNotificationTitleLabel", Widget<UILabel>("CenterNotificationTitle", center.transform),
                "centerNotificationTextLabel", Widget<UILabel>("CenterNotificationText", center.transform), "centerNotificationTime", 2f,
                "customNotificationTween", custom, "customNotificationTitleLabel", Widget<UILabel>("CustomNotificationTitle", custom.transform),
                "customNotificationTextLabel", Widget<UILabel>("CustomNotificationText", custom.transform), "customNotificationImage", Widget<UITexture>("CustomNotificationImage", custom.transform),
                "customNotificationTime", 2f);

            GameObject composer = Make("TutorialComposer", new Vector3(4f, 0f, -10f));
            Box(composer, new Vector3(2f, 2f, 2f), true);
            // Inactive buttons count; First throws if VirtualControls has no ETCButton named
            // AttackButton.
            Transform attackButton = Root("VirtualControls").GetComponentsInChildren<ETCButton>(true).First(b => b.name == "AttackButton").transform;
            // The steps run in this order; waitGestureFinish makes the tap gesture on the attack
            // button wait for its finish before the combat tutorial opens.
            Chain(composer, Step<ShowGestureGameAction>("ShowTapGesture", "gestureType", TutorialManager.GesturesEnum.Tap, "waitGestureFinish", true, "targetTransform", attackButton),
                Step<ShowSideTutorialGameAction>("ShowCombatTutorial", "tutorialID", TutorialManager.TutorialID.Combat, "canSkip", true),
                Step<ShowNextSideTutorialStepGameAction>("ShowNextCombatTutorialStep"),
                Step<ShowNotificationGameAction>("ShowPushNotification", "type", "SimplePush", "text", "The castle gate is shut.", "sideOffView", "Right"),
                Step<ShowNotificationGameAction>("ShowTopNotification", "type", "Top", "text", "Defeat the ronin.", "time", 3f),
                Step<ShowNotificationGameAction>("ShowCenterNotification", "type", "Center", "text", "Find a way into the castle.", "haveTitle", true, "titleText", "Ako Castle"),
                Step<ShowNotificationGameAction>("ShowCustomNotification", "type", "Custom", "text", "The gate can be opened from inside.",
                    "customNotificationHaveTitle", true, "customNotificationTitleText", "Map", "customNotificationResourceName", "CastleMap"));
            // activateOnTriggerEnter makes the composer start the chain when something enters its
            // 2 by 2 by 2 trigger box.
            Add<GameActionsComposer>(composer, "activateOnTriggerEnter", true);
        }

        /// <summary>A notification that fades in and out, still and hidden until shown.</summary>
        private static TweenAlpha Notification(string name, Transform parent)
        {
            // The fade sits on a new UISprite under the parent; the caller adds the title, text
            // and image widgets under the returned tween's transform.
            var fade = Widget<UISprite>(name, parent).gameObject.AddComponent<TweenAlpha>();
            fade.from = 0f;
            fade.to = 1f;
            fade.duration = 0.3f;
            // Disabling the tween and deactivating the object keep the notification invisible at
            // alpha 0 until it is shown, when it fades to 1 over 0.3 seconds.
            fade.enabled = false;
            fade.gameObject.SetActive(false);
            return fade;
        }
    }
}
