/*
 * Tests small scene scripts, each on an object built from code and started with Load. The scripts
 * are ApplyForceToObject's push, RotateObject's spin, ReplaceShader's material change,
 * SwitchParrySignalVisual's sprites, CameraSample's placement and Radius's orbit. Each test sets
 * the script's fields by name through Scenes.Add, then runs frames or seconds and checks the
 * resulting transform, body, material or sprite.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SceneScriptsTests : EngineTest
    {
        [Fact]
        public void ApplyForcePushesOnceAlongTheLocalAxes()
        {
            GameObject cart = Scenes.Make("Cart");
            // Turned 90° about Y, the cart's local Z points along world +X, so a Z force shows up
            // as velocity to the right.
            cart.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            var body = cart.AddComponent<Rigidbody>();
            Scenes.Add<ApplyForceToObject>(cart, "applyForceZ", 50f);
            Load();
            Engine.RunFrames(5);

            // The expected velocity is what one fixed step of force 50 gives a body of the default
            // mass 1. A push on every frame would keep adding to it over the five frames.
            Assert.True(body.velocity == Vector3.right * 50f * Time.fixedDeltaTime);
        }

        [Fact]
        public void RotateObjectSpinsOnlyOnPositiveSpeeds()
        {
            GameObject spinner = Scenes.Make("Spinner");
            Scenes.Add<RotateObject>(spinner, "rotationSpeedY", 90f, "rotationSpeedX", -90f);
            Load();
            Engine.RunSeconds(0.98f);

            // Yaw ends near 90 while the negative X speed leaves pitch at 0.
            Assert.InRange(spinner.transform.eulerAngles.y, 89.9f, 90.1f);
            Assert.InRange(spinner.transform.eulerAngles.x, -0.01f, 0.01f);
        }

        [Fact]
        public void ReplaceShaderChangesTheRenderersMaterials()
        {
            var shared = new Material(Shader.Find("Standard"));
            GameObject torch = Scenes.Make("Torch");
            // Both slots share one material. After Load, every material the renderer reports uses
            // Unlit/Color.
            torch.AddComponent<MeshRenderer>().sharedMaterials = new[] { shared, shared };
            Scenes.Add<ReplaceShader>(torch, "shaderName", "Unlit/Color");
            Load();

            Assert.All(torch.GetComponent<Renderer>().materials, m => Assert.Same(Shader.Find("Unlit/Color"), m.shader));
        }

        [Fact]
        public void ParrySignalSwapsItsSprite()
        {
            var normal = new Sprite();
            var simultaneous = new Sprite();
            var special = new Sprite();
            GameObject signal = Scenes.Make("Signal");
            var visual = Scenes.Add<SwitchParrySignalVisual>(signal, "normalParrySignal", normal, "simultaneousParrySignal", simultaneous, "specialSignalSprite", special);
            Load();
            var sprite = signal.GetComponent<SpriteRenderer>();

            // Each setter puts its own sprite on the SpriteRenderer; Assert.Same checks it is the
            // very instance passed in.
            visual.SetSimultaneousSignal();
            Assert.Same(simultaneous, sprite.sprite);
            visual.SetSpecialSignal();
            Assert.Same(special, sprite.sprite);
            visual.SetNormalSignal();
            Assert.Same(normal, sprite.sprite);
        }

        [Fact]
        public void CameraSampleStandsBackAndUpInTheTargetsAxesAndLooksAtIt()
        {
            GameObject target = Scenes.Make("Target", new Vector3(1f, 0f, 1f));
            GameObject cameraObject = Scenes.Make("Camera");
            Scenes.Add<CameraSample>(cameraObject, "target", target.transform, "fixedTargetReference", target.transform, "distance", 5f, "height", 2f);
            Load();

            // Target at (1, 0, 1), distance 5 and height 2 give (1, 0 + 2, 1 - 5) = (1, 2, -4):
            // five units back along the target's axis and two up.
            Assert.True(cameraObject.transform.position == new Vector3(1f, 2f, -4f));
            // The camera's forward must point at the target to within 0.1 degrees.
            Assert.True(Vector3.Angle(cameraObject.transform.forward, target.transform.position - cameraObject.transform.position) < 0.1f);
        }

        [Fact]
        public void RadiusOrbitsOppositeToTheTurnedOrbitAtItsMeasuredDistance()
        {
            GameObject pivot = Scenes.Make("Pivot");
            // The lantern is 5 from the pivot in the horizontal plane (3, 4, 5 triangle), at
            // height 1.
            GameObject lantern = Scenes.Make("Lantern", new Vector3(3f, 1f, 4f));
            var radius = Scenes.Add<Radius>(lantern, "orbit", pivot.transform);
            Load();

            Engine.SetAxis("Horizontal", 30f);
            Engine.RunFrame();

            Assert.InRange(pivot.transform.eulerAngles.y, 29.9f, 30.1f);
            // A Horizontal input of 30 turns the pivot to 30 degrees. The lantern then sits at -30
            // degrees on radius 5: (4.33, 1, -2.5).
            Vector3 expected = new Vector3(5f * Mathf.Cos(-30f * Mathf.Deg2Rad), 1f, 5f * Mathf.Sin(-30f * Mathf.Deg2Rad));
            Assert.True((lantern.transform.position - expected).magnitude < 0.01f);
        }
    }
}
