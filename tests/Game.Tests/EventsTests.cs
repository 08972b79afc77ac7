/*
 * Checks that the events manager switches a scene through its handlers and that triggered events
 * come back from a save. MakeScene builds both managers, a gate whose Open and Closed children,
 * collider and a windmill's rotation are each switched by one handler on CastleGateOpened, then
 * loads. GateIsOpen needs all four switches to agree. Tests fire events through
 * EventsManager.Instance and save with PersistenceManager.Instance. Engine.Reset followed by
 * MakeScene stands for a new session that reads the save written before it.
 */
using EventsSystem;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EventsTests : EngineTest
    {
        /// <summary>
        /// MakeScene reassigns these on every call, so after a rebuild they point at the new
        /// scene's objects, not the destroyed ones.
        /// </summary>
        private GameObject gateOpen, gateClosed, windmill;
        private BoxCollider gateCollider;

        /// <summary>A scene with the persistence and events managers and a gate switched by the three handlers.</summary>
        private void MakeScene()
        {
            Scenes.Add<PersistenceManager>(Scenes.Make("PersistenceManager"));
            Scenes.Add<EventsManager>(Scenes.Make("EventsManager"));
            GameObject gate = Scenes.Make("Gate");
            // The colliders handler disables this collider, which is one of the four conditions
            // GateIsOpen reads.
            gateCollider = Scenes.Box(gate, Vector3.one, false);
            gateOpen = Scenes.Make("Open", Vector3.zero, gate.transform);
            // Open starts inactive and Closed active, so an untriggered gate reads as closed.
            gateOpen.SetActive(false);
            gateClosed = Scenes.Make("Closed", Vector3.zero, gate.transform);
            windmill = Scenes.Make("Windmill");
            var rotation = Scenes.Add<RotateObject>(windmill, "rotationSpeedY", 90f);
            // Disabled from the start so that only the components handler can turn the windmill
            // on.
            rotation.enabled = false;
            GameObject handlers = Scenes.Make("Handlers");
            // Despite the null entry in objectsToActivate, the tests still expect Open to become
            // active on the trigger.
            Scenes.Add<ActivateDeactivateObjectsEventHandler>(handlers, "eventId", EventIdEnum.CastleGateOpened,
                "objectsToActivate", new[] { gateOpen, null }, "objectsToDeactivate", new[] { gateClosed });
            Scenes.Add<EnableDisableCollidersEventHandler>(handlers, "eventId", EventIdEnum.CastleGateOpened,
                "collidersToDisable", new Collider[] { gateCollider });
            Scenes.Add<EnableDisableComponentsEventHandler>(handlers, "eventId", EventIdEnum.CastleGateOpened,
                "monoBehavioursToEnable", new Behaviour[] { rotation });
            // Runs the first frame, so any work done at Start has happened before the tests assert
            // on the gate, including the replay of saved events.
            Load();
        }

        private bool GateIsOpen()
        {
            // All four must hold at once, so any handler that fails to act leaves this false.
            return gateOpen.activeSelf && !gateClosed.activeSelf && !gateCollider.enabled && windmill.GetComponent<RotateObject>().enabled;
        }

        [Fact]
        public void TriggeredEventSwitchesTheSceneAndIsRestoredFromTheSave()
        {
            MakeScene();
            Assert.False(GateIsOpen());

            // Only activating the event leaves the gate shut; the scene switches only once
            // TriggerEvent runs.
            EventsManager.Instance.ActivateEvent(EventIdEnum.CastleGateOpened);
            Assert.False(GateIsOpen());
            EventsManager.Instance.TriggerEvent(EventIdEnum.CastleGateOpened);
            Assert.True(GateIsOpen());
            // The save happens after the trigger, so the triggered event is in the state that the
            // rebuilt scene reads.
            PersistenceManager.Instance.SaveStateData();

            // A new session: the scene is built again and the saved event is replayed at Start.
            Engine.Reset();
            MakeScene();
            // Nothing triggers the event in the new scene, so an open gate here can only come from
            // the save.
            Assert.True(GateIsOpen());
        }

        [Fact]
        public void EventsLeftOutOfTheSaveEndUpInactive()
        {
            MakeScene();
            // This save happens before any event fires, so the second scene starts from a state
            // with no triggered events.
            PersistenceManager.Instance.SaveStateData();
            Engine.Reset();
            MakeScene();

            Assert.False(GateIsOpen());
            bool saved = false;
            // The flag is checked right after the call returns, so this overload must run its
            // callback before it returns.
            PersistenceManager.Instance.SaveStateData(() => saved = true);
            Assert.True(saved);
            // The saved file under the test's own data folder lists no active events.
            Assert.Contains("\"ActiveEvents\":[]", System.IO.File.ReadAllText(System.IO.Path.Combine(dataPath, "state.json")));
        }

        [Fact]
        public void ObjectListedToActivateAndDeactivateEndsInactive()
        {
            Scenes.Add<PersistenceManager>(Scenes.Make("PersistenceManager"));
            Scenes.Add<EventsManager>(Scenes.Make("EventsManager"));
            GameObject both = Scenes.Make("Both");
            // The same object is in both lists. The test expects it to end inactive, so
            // deactivation takes effect last.
            Scenes.Add<ActivateDeactivateObjectsEventHandler>(Scenes.Make("Handler"), "eventId", EventIdEnum.DojoTrainingFinished,
                "objectsToActivate", new[] { both }, "objectsToDeactivate", new[] { both });
            Load();

            EventsManager.Instance.TriggerEvent(EventIdEnum.DojoTrainingFinished);

            Assert.False(both.activeSelf);
        }

        [Fact]
        public void HandlerDestroyedStopsReacting()
        {
            MakeScene();
            // Unity's Object.Destroy is deferred to the end of the frame, which is why a frame
            // runs before the trigger.
            Object.Destroy(GameObject.Find("Handlers"));
            Engine.RunFrame();

            // The event fires after the handlers are gone, and the gate must stay closed.
            EventsManager.Instance.TriggerEvent(EventIdEnum.CastleGateOpened);

            Assert.False(gateOpen.activeSelf);
        }
    }
}
