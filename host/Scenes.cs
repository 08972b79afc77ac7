// The scenes of the start, built the way the engine loads a scene file: objects made inactive, their
// serialized fields filled, then the roots activated in order, so every Awake finds its fields in place.
using System;
using System.Collections.Generic;
using EventsSystem;
using UnityEngine;
using UnityEngine.AI;

namespace Host
{
    public static class Scenes
    {
        public const string StartScene = "Level_A_AkoCastle";

        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
        {
            { "Level_A_AkoCastle", BuildLevel },
        };

        private static readonly List<GameObject> roots = new List<GameObject>();

        public static void Build(string name)
        {
            Action build;
            if (!builders.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            build();
            ActivateRoots();
            Console.WriteLine("[host] scene " + name + " loaded");
        }

        // ---- building blocks, for the scenes and the tests ----

        /// <summary>Activates, in the order they were made, the roots made since the last call.</summary>
        public static void ActivateRoots()
        {
            GameObject[] made = roots.ToArray();
            roots.Clear();
            foreach (GameObject root in made) root.SetActive(true);
        }

        /// <summary>Makes an object at a local position: a root stays inactive until ActivateRoots, a child joins its parent.</summary>
        public static GameObject Make(string name, Vector3 position, Transform parent = null)
        {
            var go = new GameObject(name);
            if (parent == null)
            {
                go.SetActive(false);
                roots.Add(go);
            }
            else
            {
                go.transform.SetParent(parent, false);
            }
            go.transform.localPosition = position;
            return go;
        }

        public static GameObject Make(string name) { return Make(name, Vector3.zero); }

        /// <summary>Adds a component and fills its serialized fields: name, value, name, value...</summary>
        public static T Add<T>(GameObject go, params object[] fields) where T : Component
        {
            var component = go.AddComponent<T>();
            for (int i = 0; i < fields.Length; i += 2) Engine.SetField(component, (string)fields[i], fields[i + 1]);
            return component;
        }

        public static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
        {
            var box = go.AddComponent<BoxCollider>();
            box.size = size;
            box.isTrigger = trigger;
            return box;
        }

        public static GameAction Step<T>(string name, params object[] fields) where T : Component
        {
            GameObject go = Make(name);
            Add<T>(go, fields);
            return go.GetComponent<GameAction>();
        }

        // ---- the level ----

        /// <summary>
        /// The castle level: its events and saved state, the gate they open, the nightmare puzzle, the
        /// sequence steps that the start button runs, and the scene's moving props.
        /// </summary>
        private static void BuildLevel()
        {
            GameState.state = GameState.STATE.Level_A_AkoCastle;
            Add<PersistenceManager>(Make("PersistenceManager"));
            Add<EventsManager>(Make("EventsManager"));
            Add<VersionController>(Make("VersionController"), "bundleVersion", "1.0.0", "bundleIdentifier", "com.example.game", "date", "2026-12-13");

            GameObject windmill = Make("Windmill", new Vector3(-8f, 0f, 12f));
            var windmillRotation = Add<RotateObject>(windmill, "rotationSpeedY", 45f);
            windmillRotation.enabled = false;

            GameObject gate = Make("CastleGate", new Vector3(0f, 0f, 10f));
            BoxCollider gateCollider = Box(gate, new Vector3(4f, 4f, 1f), false);
            GameObject gateClosed = Make("GateClosed", Vector3.zero, gate.transform);
            GameObject gateOpen = Make("GateOpen", Vector3.zero, gate.transform);
            gateOpen.SetActive(false);
            GameObject gateEvents = Make("CastleGateEvents");
            Add<ActivateDeactivateObjectsEventHandler>(gateEvents, "eventId", EventIdEnum.CastleGateOpened,
                "objectsToActivate", new[] { gateOpen }, "objectsToDeactivate", new[] { gateClosed });
            Add<EnableDisableCollidersEventHandler>(gateEvents, "eventId", EventIdEnum.CastleGateOpened,
                "collidersToEnable", new Collider[0], "collidersToDisable", new Collider[] { gateCollider });
            Add<EnableDisableComponentsEventHandler>(gateEvents, "eventId", EventIdEnum.CastleGateOpened,
                "monoBehavioursToEnable", new Behaviour[] { windmillRotation }, "monoBehavioursToDisable", new Behaviour[0]);

            // The puzzle: a rock one step from its place, moved back there by a weight on the plate.
            GameObject puzzle = Make("NightmarePuzzle", new Vector3(20f, 0f, 0f));
            GameObject rockFinal = Make("RockFinal", Vector3.zero, puzzle.transform);
            rockFinal.AddComponent<NavMeshObstacle>();
            GameObject rock = Make("Rock", new Vector3(1f, 0f, 0f), puzzle.transform);
            Box(rock, Vector3.one, false);
            var rockData = new PuzzleNightmareController.Rock
            {
                rockTransform = rock.transform, finalTransform = rockFinal.transform, movementAxis = PuzzleNightmareController.MovementAxis.X,
                speed = 2f, movementDisplacement = 1f, maxDisplacement = 3f
            };
            Add<PuzzleNightmareController>(puzzle, "rocks", new[] { rockData });
            GameObject plate = Make("PressurePlate", new Vector3(0f, 0f, -4f), puzzle.transform);
            Box(plate, new Vector3(2f, 0.5f, 2f), true);
            Add<PuzzlePressurePlateComponent>(plate, "movementAxis", PuzzleNightmareController.MovementAxis.X, "playForward", false, "layerMask", (LayerMask)(1 << 8));

            GameObject boulder = Make("Boulder", new Vector3(14f, 0f, -4f));
            boulder.layer = 8;
            Box(boulder, Vector3.one, false);

            // Sequence steps, run by the start button: a tap moves the boulder, opens the door and starts
            // a timer; a long press saves.
            GameAction moveBoulder = Step<MoveTransformGameAction>("MoveBoulderStep", "transformToMove", boulder.transform, "target", plate.transform, "time", 1.5f);
            GameObject door = Make("Door", new Vector3(0f, 0f, 14f));
            var doorAnimator = door.AddComponent<Animator>();
            GameAction openDoor = Step<SetAnimatorParameterGameAction>("OpenDoorStep", "targetAnimator", doorAnimator, "animHash", "Open", "setType", "Bool", "boolValue", true);
            GameAction timer = Step<TimerGameAction>("TimerStep", "seconds", 2f);
            GameAction save = Step<SavePersistenceGameAction>("SaveStep");
            GameObject button = Make("StartButton");
            var startButton = Add<UICustomButton>(button, "requiredHoldTime", 1f);
            startButton.onClick.AddListener(moveBoulder.Activate);
            startButton.onClick.AddListener(openDoor.Activate);
            startButton.onClick.AddListener(timer.Activate);
            startButton.onPressNHold.AddListener(save.Activate);
            startButton.onButtonRelease.AddListener(Add<EnumTest>(button).Updarer);

            // Props.
            GameObject cart = Make("Cart", new Vector3(5f, 0f, 0f));
            cart.AddComponent<Rigidbody>();
            Add<ApplyForceToObject>(cart, "applyForceZ", 50f);
            GameObject torch = Make("Torch", new Vector3(2f, 1f, 8f));
            torch.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(Shader.Find("Standard")) };
            Add<ReplaceShader>(torch, "shaderName", "Unlit/Color");
            GameObject signal = Make("ParrySignal");
            signal.AddComponent<SpriteRenderer>();
            Add<SwitchParrySignalVisual>(signal, "normalParrySignal", new Sprite { name = "ParryNormal" },
                "simultaneousParrySignal", new Sprite { name = "ParrySimultaneous" }, "specialSignalSprite", new Sprite { name = "ParrySpecial" });
            GameObject guard = Make("Guard", new Vector3(6f, 0f, 6f));
            Add<PatrolPoint>(guard, "waitTime", 2f, "matchOrientation", true);
            Add<PowerfullEnemyBehaviour>(guard);

            GameObject cameraTarget = Make("CameraTarget");
            cameraTarget.AddComponent<Rigidbody>();
            Add<CameraSample>(Make("MainCamera"), "target", cameraTarget.transform, "fixedTargetReference", cameraTarget.transform, "distance", 5f, "height", 2f);
            GameObject pivot = Make("LanternPivot");
            Add<Radius>(Make("Lantern", new Vector3(3f, 1f, 4f)), "orbit", pivot.transform);
        }
    }
}
