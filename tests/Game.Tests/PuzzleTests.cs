/*
 * Tests the castle's boulder-and-rock puzzle in two ways. The first runs the level scene whole
 * through Program.Run. The second builds a puzzle from code: a PuzzleNightmareController steps one
 * rock along Z, and two PuzzlePressurePlateComponent plates drive it, one forward and one back.
 * MakePlate builds each plate; Step presses a plate with a weight for one frame, lifts the weight
 * and waits two seconds so the rock can finish moving before the next assertion.
 */
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace Game.Tests
{
    public class PuzzleTests : EngineTest
    {
        [Fact]
        public void StartButtonMovesTheBoulderOntoThePlateAndTheRockIntoPlace()
        {
            // With no input, RockFinal's obstacle is on and the rock stands at x 21.
            Program.Run("Level_A_AkoCastle", new StringReader(""));
            Assert.True(GameObject.Find("RockFinal").GetComponent<NavMeshObstacle>().enabled);
            Assert.Equal(21f, GameObject.Find("Rock").transform.position.x, 3);

            // A second run taps StartButton: the boulder ends on the plate, the rock moves one
            // unit to x 20, the obstacle turns off and the door's Open flag is set.
            Program.Run("Level_A_AkoCastle", new StringReader("tap StartButton\n"));

            Assert.True(GameObject.Find("Boulder").transform.position == GameObject.Find("PressurePlate").transform.position);
            Assert.Equal(20f, GameObject.Find("Rock").transform.position.x, 3);
            Assert.False(GameObject.Find("RockFinal").GetComponent<NavMeshObstacle>().enabled);
            Assert.True(GameObject.Find("Door").GetComponent<Animator>().GetBool("Open"));
        }

        private static GameObject MakePlate(Transform puzzle, string name, bool playForward, float z)
        {
            GameObject plate = Scenes.Make(name, new Vector3(0f, 0f, z), puzzle);
            Scenes.Box(plate, Vector3.one, true);
            // The layer mask 1 << 8 admits only layer 8, the layer the weight is put on below.
            Scenes.Add<PuzzlePressurePlateComponent>(plate, "movementAxis", PuzzleNightmareController.MovementAxis.Z,
                "playForward", playForward, "layerMask", (LayerMask)(1 << 8));
            return plate;
        }

        private static void Step(GameObject weight, GameObject plate)
        {
            // The weight stays on the plate for exactly one frame. It then moves to x 50, away
            // from both plates, which sit at world x 10 and z -20 or -30.
            weight.transform.position = plate.transform.position;
            Engine.RunFrame();
            weight.transform.position = new Vector3(50f, 0f, 0f);
            Engine.RunSeconds(2f);
        }

        [Fact]
        public void PlatesStepTheRocksOnTheirAxisWithinTheMaximumAndOnlyForTheMaskedLayer()
        {
            GameObject puzzle = Scenes.Make("Puzzle", new Vector3(10f, 0f, 0f));
            GameObject final = Scenes.Make("Final", Vector3.zero, puzzle.transform);
            final.AddComponent<NavMeshObstacle>();
            // The rock starts at z 2.7, but after Load it reads 3, the maxDisplacement.
            GameObject rock = Scenes.Make("Rock", new Vector3(0f, 0f, 2.7f), puzzle.transform);
            var data = new PuzzleNightmareController.Rock
            {
                rockTransform = rock.transform, finalTransform = final.transform, movementAxis = PuzzleNightmareController.MovementAxis.Z,
                speed = 5f, movementDisplacement = 1f, maxDisplacement = 3f, inverseMovement = true
            };
            Scenes.Add<PuzzleNightmareController>(puzzle, "rocks", new[] { data });
            GameObject back = MakePlate(puzzle.transform, "Back", false, -20f);
            GameObject forward = MakePlate(puzzle.transform, "Forward", true, -30f);
            GameObject weight = Scenes.Make("Weight", new Vector3(50f, 0f, 0f));
            weight.layer = 8;
            Scenes.Box(weight, Vector3.one, false);
            GameObject stranger = Scenes.Make("Stranger", new Vector3(60f, 0f, 0f));
            Scenes.Box(stranger, Vector3.one, false);
            Load();
            Assert.Equal(3f, rock.transform.position.z, 3);

            // Pressing back at 3 leaves the rock at 3, since it cannot pass maxDisplacement.
            Step(weight, back);
            Assert.Equal(3f, rock.transform.position.z, 3);
            // The stranger's layer is never set to 8, so the mask ignores it and the forward plate
            // does nothing.
            Step(stranger, forward);
            Assert.Equal(3f, rock.transform.position.z, 3);
            // Three forward presses move the rock 3 → 2 → 1 → 0, one movementDisplacement each,
            // reaching Final at z 0. That is when Final's obstacle turns off.
            for (int i = 0; i < 3; i++) Step(weight, forward);
            Assert.Equal(0f, rock.transform.position.z, 3);
            Assert.False(final.GetComponent<NavMeshObstacle>().enabled);
            // One back press from 0 moves the rock to 1 and turns Final's obstacle back on.
            Step(weight, back);

            Assert.Equal(1f, rock.transform.position.z, 3);
            Assert.True(final.GetComponent<NavMeshObstacle>().enabled);
        }
    }
}
