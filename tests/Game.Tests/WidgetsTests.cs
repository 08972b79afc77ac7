/*
 * Checks a set of small UI widgets, each built by hand in a scene that holds only what it needs:
 * map pinch handlers, FPS counters, an analytics step, a tutorial board, a victory line, a texture
 * blend, a zoomable container and the spin buttons. Pinch and touch events are raised straight
 * from the input library, and time runs at the fixed frame rate, 50 frames a second, so deltaTime
 * is 0.02. Near compares vectors within 0.001, which allows for float error in the eased positions
 * and scales.
 */
using System.Linq;
using DeltaDNA;
using Host;
using Ui;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class WidgetsTests : EngineTest
    {
        private static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.001f, "expected " + expected + " but was " + actual);

        /// <summary>
        /// A counter gets a UILabel to write to; the fields are set on the added component.
        /// </summary>
        private static T Counter<T>(string name, params object[] fields) where T : MonoBehaviour => Scenes.Add<T>(Scenes.Widget<UILabel>(name, null).gameObject, fields);

        /// <summary>
        /// Each analytics parameter is a name and value pair built as the step's serialized data.
        /// </summary>
        private static object Parameter(string name, string value) => Scenes.Data(typeof(RecordAnalyticsGameAction), "EventParameter", "name", name, "value", value);

        [Fact]
        public void MapPinchScalesTowardItsLimitsAndPausesDraggingUntilTouchUp()
        {
            GameObject root = Scenes.Make("WorldMap");
            Transform map = Scenes.Make("MapTexture", Vector3.zero, root.transform).transform;
            var drag = root.AddComponent<UIDragScrollView>();
            Scenes.Add<MapPinchComponent>(root, "map", map, "dragScrollView", drag, "minScale", new Vector2(0.5f, 0.5f),
                "maxScale", new Vector2(2f, 2f), "currentScale", Vector2.one, "debug", Scenes.Widget<UILabel>("Debug", root.transform));
            Load();
            // Each event lerps by 0.05 * deltaTime toward the scale moved by distance * deltaTime.
            EasyTouch.RaisePinchOut(new Gesture(100f));
            // Traced: distance 100 times 0.02 gives a target of 1 + 2 = 3, and a step of 0.05
            // times 0.02 = 0.001 moves it from 1 by 2 times 0.001, to 1.002.
            Near(new Vector3(1.002f, 1.002f, 1f), map.localScale);
            // Dragging is paused as soon as a pinch starts.
            Assert.False(drag.enabled);
            EasyTouch.RaisePinchOut(new Gesture(1e6f));
            // A huge distance lands exactly on the maximum of 2, so the clamp is applied to the
            // result after the lerp.
            Near(new Vector3(2f, 2f, 1f), map.localScale);
            EasyTouch.RaisePinchIn(new Gesture(1e7f));
            Near(new Vector3(0.5f, 0.5f, 1f), map.localScale);
            EasyTouch.RaiseTouchUp(new Gesture());
            // Only the touch-up event gives dragging back.
            Assert.True(drag.enabled);
        }

        [Fact]
        public void MapPinchResizesItsWidgetFromItsStartSizeUpTo400Larger()
        {
            var widget = Scenes.Widget<UIWidget>("Map", null);
            widget.SetDimensions(1000, 600);
            var stretch = widget.gameObject.AddComponent<UIStretch>();
            Scenes.Add<Map_Pinch>(widget.gameObject, "uiStretch", stretch);
            Load();
            EasyTouch.RaisePinchIn(new Gesture(5000f));
            // A pinch in at the start size changes nothing: the widget never shrinks below 1000 by
            // 600.
            Assert.Equal((1000, 600), (widget.width, widget.height));
            // The stretch component is set to run only once, so it does not reset the size the
            // pinch sets.
            Assert.True(stretch.runOnlyOnce);
            EasyTouch.RaisePinchOut(new Gesture(5000f));
            // Traced: 5000 times 0.02 is 100, so both sides grow by 100.
            Assert.Equal((1100, 700), (widget.width, widget.height));
            EasyTouch.RaisePinchOut(new Gesture(1e6f));
            // Growth stops at 400 over the start size: 1400 by 1000.
            Assert.Equal((1400, 1000), (widget.width, widget.height));
            Object.Destroy(widget.gameObject);
            Engine.RunFrame();
            EasyTouch.RaisePinchIn(new Gesture(5000f));
            // Once its widget is destroyed the handler no longer changes anything, and the pinch
            // raises no error.
            Assert.Equal((1400, 1000), (widget.width, widget.height));
        }

        [Fact]
        public void FpsCountersReadFiftyInGreenAtTheFixedFrameWhateverTheTimeScale()
        {
            var hud = Counter<UIHudFps>("Fps").GetComponent<UILabel>();
            var bushido = Counter<HUDFPS_Bushido>("FpsCounter").GetComponent<UILabel>();
            // The bare counters have no label to write to.
            var bare = Scenes.Add<HUDFPS_Bushido>(Scenes.Make("Bare"));
            var bareHud = Scenes.Add<UIHudFps>(Scenes.Make("BareHud"));
            Load();
            Engine.RunSeconds(1.1f);
            // At 50 frames a second both counters read 50.00 and colour it green.
            Assert.All(new[] { hud, bushido }, l => Assert.Equal(("50.00 FPS", Color.green), (l.text, l.color)));
            // Without a label each counter disables itself, and the one named in the warning logs
            // why.
            Assert.False(bare.enabled || bareHud.enabled);
            Assert.Contains("Warning: [HUDFPS_Bushido] No UILabel or GUIText component found.", Engine.Logs);
            // timeScale over the scaled deltaTime: a slowed game still draws 50 frames a second.
            hud.text = bushido.text = "";
            Time.timeScale = 0.25f;
            Engine.RunSeconds(4.1f);
            Assert.All(new[] { hud, bushido }, l => Assert.Equal("50.00 FPS", l.text));
            // Paused, the frames go on and the readout with them.
            hud.text = bushido.text = "";
            Time.timeScale = 0f;
            Engine.RunSeconds(1.1f);
            Assert.All(new[] { hud, bushido }, l => Assert.Equal("50.00 FPS", l.text));
        }

        [Fact]
        public void RecordAnalyticsRecordsItsEventWithStringParametersOrItsNameAloneAndFinishes()
        {
            DDNA.Instance.Clear();
            GameAction withParameters = Scenes.Step<RecordAnalyticsGameAction>("Record", "analyticsEventName", "levelStarted",
                "analyticsEventParameters", new[] { Parameter("level", "1"), Parameter("mode", "hard") });
            GameAction bare = Scenes.Step<RecordAnalyticsGameAction>("RecordBare", "analyticsEventName", "tutorialSkipped");
            Load();
            // Both steps finish at once, so neither is still active afterwards.
            withParameters.Activate();
            bare.Activate();
            Assert.False(withParameters.IsActivated() || bare.IsActivated());
            // The events are recorded in the order the steps were activated.
            Assert.Equal(new[] { "levelStarted", "tutorialSkipped" }, DDNA.Instance.RecordedEvents.Select(e => e.Name));
            var parameters = DDNA.Instance.RecordedEvents[0].Parameters;
            Assert.Equal(("1", "hard"), ((string)parameters["level"], (string)parameters["mode"]));
            // A step with no parameters records its event name with an empty parameter set.
            Assert.Empty(DDNA.Instance.RecordedEvents[1].Parameters);
        }

        private static TutorialBoardController Board(out UILabel title, out UILabel text)
        {
            var sprite = Scenes.Widget<UISprite>("TutorialBoard", null);
            title = Scenes.Widget<UILabel>("Title", sprite.transform);
            text = Scenes.Widget<UILabel>("Text", sprite.transform);
            // The board is a sprite with two child labels; the controller is added to the sprite's
            // object.
            return Scenes.Add<TutorialBoardController>(sprite.gameObject);
        }

        [Fact]
        public void TutorialBoardShowsItsContentAndIsDismissedOnlyOnce()
        {
            TutorialBoardController board = Board(out UILabel title, out UILabel text);
            Load();
            var sprite = board.GetComponent<UISprite>();
            board.setContent("Swipe", "to dodge");
            Assert.Equal(("Swipe", "to dodge"), (title.text, text.text));
            board.setShow(false);
            // A click while the board is hidden does not finish it.
            board.clicked();
            Assert.False(board.isFinish());
            board.setShow(true);
            Assert.True(sprite.enabled && title.enabled && text.enabled && board.showing);
            board.clicked();
            Assert.True(board.isFinish());
            // The first click while shown finishes the board and hides the sprite, both labels and
            // the showing flag.
            Assert.False(sprite.enabled || title.enabled || text.enabled || board.showing);
            board.setShow(true);
            // Once finished, a later click no longer hides the board.
            board.clicked();
            Assert.True(sprite.enabled && board.showing);
        }

        [Fact]
        public void VictoryLineDrawsEitherAPercentageOrAState()
        {
            GameObject go = Scenes.Make("VictoryLine");
            GameObject percentageLine = Scenes.Make("Percentage", Vector3.zero, go.transform);
            GameObject stateLine = Scenes.Make("State", Vector3.zero, go.transform);
            GameObject toggle = Scenes.Make("Toggle", Vector3.zero, stateLine.transform);
            var bar = Scenes.Widget<UIProgressBar>("Bar", percentageLine.transform);
            UILabel[] labels = new[] { "ToggleTitle", "Title", "Values", "Xp" }.Select(n => Scenes.Widget<UILabel>(n, go.transform)).ToArray();
            var line = Scenes.Add<VictoryLineController>(go, "percentageLine", percentageLine, "stateLine", stateLine, "toggleSelection", toggle,
                "toggleTitle", labels[0], "percentageTitle", labels[1], "percentageValues", labels[2], "xpValue", labels[3], "bar", bar);
            Load();
            line.drawPercentage("Enemies defeated", 3, 4, 75, 120);
            // The values label reads current/total, the xp label adds " xp", and the bar reads
            // 0.75.
            Assert.Equal(("Enemies defeated", "3/4", "120 xp", 0.75f), (labels[1].text, labels[2].text, labels[3].text, bar.value));
            // Drawing a percentage shows its line and hides the state line.
            Assert.True(percentageLine.activeSelf && !stateLine.activeSelf);
            line.drawState("Boss beaten", true);
            Assert.True(stateLine.activeSelf && toggle.activeSelf && !percentageLine.activeSelf);
            Assert.Equal("Boss beaten", labels[0].text);
            line.drawState("No damage", false);
            // The state's flag only switches the toggle mark; the state line stays up.
            Assert.False(toggle.activeSelf);
        }

        [Fact]
        public void TempBlendPutsItsTextureInTheMaterialWhenKIsPressed()
        {
            var texture = Scenes.Widget<UITexture>("MapTexture", null);
            var tex = new Texture2D(1, 1);
            Scenes.Add<TempBlendTeste>(texture.gameObject, "tex", tex);
            Load();
            // The blend value starts at 0 before any key press.
            Assert.Equal(0f, texture.material.GetFloat("_Blend"));
            Engine.PressKeys(KeyCode.K);
            Engine.RunFrame();
            // Pressing K puts the given texture into the material's second texture slot and sets
            // the blend to 1.
            Assert.Same(tex, texture.material.GetTexture("_SecTex"));
            Assert.Equal(1f, texture.material.GetFloat("_Blend"));
        }

        // The UI camera sees 1280 by 720 units (orthographic size 360), so its top right corner is (640, 360).
        private static UITransformableContainer Container(float minScale)
        {
            var camera = Scenes.Make("UICamera").AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 360f;
            var widget = Scenes.Widget<UIWidget>("Container", null);
            widget.SetDimensions(2000, 1000);
            // The large smoothness values let each zoom and pan land within one frame, as the
            // checks after a single RunFrame expect.
            return Scenes.Add<UITransformableContainer>(widget.gameObject, "uiCamera", camera, "minScale", minScale, "maxScale", 2f,
                "panSmoothness", 100f, "pinchSmoothness", 100f);
        }

        [Fact]
        public void TransformableContainerZoomsBetweenItsScalesAndPansWithinTheScreen()
        {
            UITransformableContainer container = Container(0.8f);
            Transform t = container.transform;
            Load();
            container.ZoomIn(3000f);
            Engine.RunFrame();
            // A 3000 zoom in stops at the maximum scale of 2.
            Near(Vector3.one * 2f, t.localScale);
            container.ZoomOut(5000f);
            Engine.RunFrame();
            // A 5000 zoom out stops at the minimum passed to Container, 0.8.
            Near(Vector3.one * 0.8f, t.localScale);
            // At 0.8 the 1600 by 800 container may move 160 and 40 each way before an edge shows.
            container.Pan(new Vector3(1000f, -1000f, 0f));
            Engine.RunFrame();
            // The pan asked for 1000 each way, but the bounds keep the container at 160 and -40.
            Near(new Vector3(160f, -40f, 0f), t.localPosition);
            // Zooming keeps the point under the centre: the offset grows with the scale.
            container.ZoomIn(200f);
            Engine.RunFrame();
            Near(Vector3.one, t.localScale);
            // Traced: 160 and -40 grow by 1 / 0.8 to 200 and -50 as the scale goes from 0.8 to 1.
            Near(new Vector3(200f, -50f, 0f), t.localPosition);
        }

        private static EasyButtonAnimationController Spinners(int count)
        {
            GameObject go = Scenes.Make("Buttons");
            var buttons = Enumerable.Range(0, count).Select(i => Scenes.Widget<ETCButton>("Spin" + i, go.transform)).ToArray();
            // Targets are set 60 apart along x: 40, 100 and 160, all at height 60.
            for (int i = 0; i < count; i++) buttons[i].anchorOffet = new Vector2(40f + 60f * i, 60f);
            return Scenes.Add<EasyButtonAnimationController>(go, "spinButtons", buttons);
        }

        [Fact]
        public void SpinButtonsGlideBackToTheirTargetsThroughHideAndShow()
        {
            EasyButtonAnimationController controller = Spinners(3);
            Load();
            ETCButton knocked = controller.SpinButtons[0];
            knocked.anchorOffet = Vector2.zero;
            Engine.RunFrame();
            // Knocked to zero, one frame moves the button a tenth of the way back to its target of
            // (40, 60).
            Near(new Vector3(4f, 6f, 0f), knocked.anchorOffet);
            controller.hideButtons();
            Engine.RunSeconds(3f);
            // Hidden, the button settles 125 above its target, at 185.
            Near(new Vector3(40f, 185f, 0f), knocked.anchorOffet);
            controller.showButtons();
            Engine.RunSeconds(3f);
            Near(new Vector3(40f, 60f, 0f), knocked.anchorOffet);
            // Shown again, each button is back on its own target, the third at 160.
            Near(new Vector3(160f, 60f, 0f), controller.SpinButtons[2].anchorOffet);
        }

    }
}
