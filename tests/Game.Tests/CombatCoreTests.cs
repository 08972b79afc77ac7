/*
 * Builds a small combat scene in code and checks combat against it. The scene holds a game
 * manager, a combat animation controller, a camera, a player on layer 9 carrying a sword with
 * three durability, and an enemy at a chosen distance. The tests cover melee hits, dodges, an
 * undodgeable special, weapon breakage, projectiles, touch and joystick input, parrying, timed
 * custom updates and automatic movement. Build wires private fields through Engine.SetField and
 * name/value pairs given to Scenes.Add, then calls Load. Time moves only through Engine.RunFrames
 * and RunSeconds, so hit timing is checked by reading health before and after chosen delays.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CombatCoreTests : EngineTest
    {
        private PlayerController player;
        private PlayerComponent playerComponent;
        private AbstractCharacterController enemyController;
        private EnemyComponent enemy;
        private MeleeWeapon sword;

        /// <summary>
        /// The enemy's position decides what a test can reach: 1.5 units ahead on z for melee, 5
        /// for the shot and custom-update tests, 20 where only the player's movement is checked.
        /// </summary>
        private void Build(Vector3 enemyPosition)
        {
            Scenes.Add<GameManager>(Scenes.Make("GameManager"));
            Scenes.Add<CombatAnimationController>(Scenes.Make("Combat"));
            Scenes.Add<CameraController>(Scenes.Make("Camera", new Vector3(0, 2, -6)));

            GameObject swordGo = Scenes.Make("Sword");
            GameObject graphic = Scenes.Make("SwordGraphic", Vector3.zero, swordGo.transform);
            graphic.AddComponent<MeshRenderer>();
            WeaponGraphicController wgc = graphic.AddComponent<WeaponGraphicController>();
            Item item = swordGo.AddComponent<Item>();
            // The sword is OneHandedSwift with 10 damage and attrition on at 3 of 3 durability;
            // BrokenWeaponDoesNotAttack relies on three swings wearing it out.
            Engine.SetField(item.WeaponData, "weaponClass", WeaponData.ClassEnum.OneHandedSwift);
            Engine.SetField(item.WeaponData, "damage", 10f);
            Engine.SetField(item.ItemData, "hasAttrition", true);
            Engine.SetField(item.AttritionData, "durability", 3f);
            Engine.SetField(item.AttritionData, "currentDurability", 3f);
            // The sword's graphicObjects gets the graphic child's WeaponGraphicController, the
            // child that carries the MeshRenderer.
            sword = Scenes.Add<MeleeWeapon>(swordGo, "graphicObjects", new[] { wgc });

            GameObject p = Scenes.Make("Player");
            p.tag = "Player";
            p.layer = 9;
            Scenes.Box(p, Vector3.one, false);
            playerComponent = Scenes.Add<PlayerComponent>(p);
            // The sword item is given as the player's starting item; the first test checks that it
            // becomes the PrimaryWeapon.
            Scenes.Add<EquipmentManager>(p, "startingItems", new[] { item });
            player = Scenes.Add<PlayerController>(p);

            GameObject e = Scenes.Make("Enemy", enemyPosition);
            e.tag = "Enemy";
            e.layer = 9;
            Scenes.Box(e, Vector3.one, false);
            enemy = Scenes.Add<EnemyComponent>(e);
            enemyController = Scenes.Add<AbstractCharacterController>(e);
            Load();
        }

        [Fact]
        public void PlayerLocksNearestEnemyAndHitLandsAtHitTime()
        {
            Build(new Vector3(0, 0, 1.5f));
            // Two frames let every component start, so the equipment and controllers are ready
            // before any input is fed.
            Engine.RunFrames(2);
            Assert.Same(player.GetCharacterComponent().PrimaryWeapon, sword);
            float before = enemy.GetHealth();
            // Seeds Random so any random choice in the attack repeats on every run.
            Random.InitState(1);
            player.VirtualAttackButton();
            Assert.Same(enemy, playerComponent.LockTarget);
            Assert.True(playerComponent.InCombatMode);
            Engine.RunSeconds(0.3f);
            // Health is unchanged at 0.3 s and lower by 0.8 s, so the hit lands between those
            // times, not when the button is pressed.
            Assert.Equal(before, enemy.GetHealth());
            Engine.RunSeconds(0.5f);
            Assert.True(enemy.GetHealth() < before, "health " + enemy.GetHealth());
        }

        [Fact]
        public void AttackMissesDuringEvasion()
        {
            Build(new Vector3(0, 0, 1.5f));
            Engine.RunFrames(2);
            float before = enemy.GetHealth();
            bool dodged = false;
            sword.OnAttackBeDodged = () => dodged = true;
            // The enemy dodges at 0.35 s, inside the 0.3 to 0.8 s window where the hit would land;
            // the hit must then miss and raise OnAttackBeDodged.
            Engine.SetField(enemyController, "dodgeDistance", 0.1f);
            player.VirtualAttackButton();
            Engine.RunSeconds(0.35f);
            enemyController.Dodge(Vector3.right * 0.01f);
            Engine.RunSeconds(0.5f);
            Assert.Equal(before, enemy.GetHealth());
            Assert.True(dodged);
        }

        [Fact]
        public void UndodgeableSpecialAttackLandsDuringEvasion()
        {
            Build(new Vector3(0, 0, 1.5f));
            GameObject special = Scenes.Make("Special", Vector3.zero, player.transform);
            // The special has canBeDodged false and a cooldown of 0; the controller's list is then
            // replaced by just this one, and the attack button is expected to start it.
            Scenes.Add<SpecialAttack.SpecialAttackBase>(special, "type", SpecialAttack.SpecialAttackType.Stealth, "canBeDodged", false, "cooldown", 0f);
            Engine.SetField(player.GetComponent<SpecialAttack.SpecialAttackController>(), "specialAttacks", new[] { special.GetComponent<SpecialAttack.SpecialAttackBase>() });
            Engine.RunFrames(2);
            float before = enemy.GetHealth();
            Engine.SetField(enemyController, "dodgeDistance", 0.1f);
            player.VirtualAttackButton();
            Engine.RunSeconds(0.35f);
            enemyController.Dodge(Vector3.right);
            // Confirms the enemy is inside its evasion time, so the drop in health shows that the
            // special ignores evasion.
            Assert.True(enemyController.IsOnEvasionTime());
            Engine.RunSeconds(0.3f);
            Assert.True(enemy.GetHealth() < before);
        }

        [Fact]
        public void BrokenWeaponDoesNotAttack()
        {
            Build(new Vector3(0, 0, 1.5f));
            Engine.RunFrames(2);
            int broken = 0;
            sword.Item.OnBroken = i => broken++;
            // Three swings, each given 1.2 s to finish, use up the 3 durability; broken is checked
            // with >= 1 so the event may fire more than once.
            for (int k = 0; k < 3; k++)
            {
                player.VirtualAttackButton();
                Engine.RunSeconds(1.2f);
            }
            Assert.True(sword.IsBroken());
            Assert.True(broken >= 1);
            float before = enemy.GetHealth();
            player.VirtualAttackButton();
            Engine.RunSeconds(1.2f);
            // A fourth swing after breaking leaves health unchanged.
            Assert.Equal(before, enemy.GetHealth());
        }

        [Fact]
        public void ShotFliesAndHurtsFirstHostile()
        {
            GameObject arrow = Engine.CreatePrefab("Arrow");
            arrow.AddComponent<LongRangeProjectile>();
            GameObject pm = Scenes.Make("Projectiles");
            ProjectilesManager manager = pm.AddComponent<ProjectilesManager>();
            object entry = Scenes.Data(typeof(ProjectilesManager), "ProjectileEntry", "id", "arrow", "prefab", arrow);
            // The entry's type is known here only at run time, so the one-element array is built
            // through reflection before it is set on the manager.
            System.Array arr = System.Array.CreateInstance(entry.GetType(), 1);
            arr.SetValue(entry, 0);
            Engine.SetField(manager, "projectiles", arr);
            // The projectile manager is set up before Build, so Load starts it together with the
            // rest of the scene.
            Build(new Vector3(0, 0, 5f));
            Engine.RunFrames(2);
            GameObject bowGo = new GameObject("Bow");
            Item bow = bowGo.AddComponent<Item>();
            Engine.SetField(bow.WeaponData, "projectileId", "arrow");
            Engine.SetField(bow.WeaponData, "range", 10f);
            Engine.SetField(bow.WeaponData, "speed", 1f);
            Engine.SetField(bow.WeaponData, "damage", 5f);
            Engine.SetField(bow.ItemData, "useQuantity", true);
            // With useQuantity on, Quantity counts the shots; one Shoot takes 3 to 2.
            bow.ItemData.Quantity = 3;
            LongRangeWeapon weapon = bowGo.AddComponent<LongRangeWeapon>();
            // The bow gets a graphicObjects array holding one null, as it has no graphic child.
            Engine.SetField(weapon, "graphicObjects", new WeaponGraphicController[] { null });
            player.GetComponent<EquipmentManager>().Equip(bow, 2);
            weapon.OnPreparation();
            float before = enemy.GetHealth();
            // The shot starts at the player and goes along +z, where the enemy stands 5 units
            // away; it must hurt the enemy within 1 s.
            weapon.Shoot(player.transform.position, Vector3.forward);
            Assert.Equal(2, bow.ItemData.Quantity);
            Engine.RunSeconds(1f);
            Assert.True(enemy.GetHealth() < before);
        }

        [Fact]
        public void TouchTapLocksAndSwipeAttacks()
        {
            Scenes.Add<TouchMoveListener>(Scenes.Make("Touch"));
            Build(new Vector3(0, 0, 1.5f));
            Engine.RunFrames(2);
            CharacterComponent tapped = null;
            TouchMoveListener.Instance.OnEnemyTapped += c => tapped = c;
            // The tap picks the enemy's object, so the listener reports it and the player locks
            // onto it.
            EasyTouch.RaiseSimpleTap(new Gesture { pickedObject = enemy.gameObject });
            Assert.Same(enemy, tapped);
            Assert.Same(enemy, playerComponent.LockTarget);
            float before = enemy.GetHealth();
            // A swipe along +x sets the attack direction to Right, and the attack it starts lands
            // within 0.8 s.
            EasyTouch.RaiseSwipe(new Gesture { swipeVector = new Vector2(1, 0) });
            EasyTouch.RaiseSwipeEnd(new Gesture { swipeVector = new Vector2(1, 0) });
            Assert.Equal(MeleeWeapon.AttackDirection.Right, player.GetCurrentAttackDirection());
            Engine.RunSeconds(0.8f);
            Assert.True(enemy.GetHealth() < before);
        }

        [Fact]
        public void LeftStickMovesPlayerRightStickTurnsCamera()
        {
            // The virtual-stick flag is static; it is set before the listener is added and cleared
            // before the final assertion, so a failure there does not leave it set for later
            // tests.
            PauseManager.virtualStickActivationStatus = true;
            Scenes.Add<OneJoystickMoveListener>(Scenes.Make("Joystick"));
            Build(new Vector3(0, 0, 20f));
            Engine.RunFrames(2);
            Vector3 start = player.transform.position;
            // The left stick at (0, -1) must move the player more than 1 unit in 1 s, while the
            // right stick at (1, 0) turns the camera more than 10 degrees.
            OneJoystickMoveListener.Instance.OnLeftJoystickMove(new Vector2(0f, -1f));
            Quaternion camBefore = CameraController.Instance.transform.rotation;
            OneJoystickMoveListener.Instance.OnRightJoystickMove(new Vector2(1f, 0f));
            Engine.RunSeconds(1f);
            Assert.True(Vector3.Distance(start, player.transform.position) > 1f, "moved " + player.transform.position);
            Assert.True(Quaternion.Angle(camBefore, CameraController.Instance.transform.rotation) > 10f);
            OneJoystickMoveListener.Instance.OnLeftJoystickMoveEnd();
            // After the stick is released, two frames let the movement stop; over the next 0.5 s
            // the player must move less than 0.01.
            Engine.RunFrames(2);
            Vector3 stop = player.transform.position;
            Engine.RunSeconds(0.5f);
            PauseManager.virtualStickActivationStatus = false;
            Assert.True(Vector3.Distance(stop, player.transform.position) < 0.01f);
        }

        [Fact]
        public void ParryStopsEnemyAttack()
        {
            Build(new Vector3(0, 0, 1.5f));
            Engine.RunFrames(2);
            // Both characters lock onto each other and the enemy starts a Down attack; 0.1 s later
            // it counts as attacking, so the parry lands while the attack is in progress.
            enemy.SetLockTarget(playerComponent);
            playerComponent.SetLockTarget(enemy);
            enemyController.AttackAnimation(MeleeWeapon.AttackDirection.Down);
            enemyController.OnPlanToAttack();
            Engine.RunSeconds(0.1f);
            Assert.True(enemy.isCharacterAttacker(true));
            player.VirtualParryButton();
            Assert.Equal(CharacterComponent.AttackState.Parried, enemy.CurrentAttackState);
            Assert.True(enemyController.IsStunned());
        }

        [Fact]
        public void CustomUpdateRunsEachIntervalUntilDeleted()
        {
            Build(new Vector3(0, 0, 5f));
            int n = 0;
            // A callback every 0.1 s runs about 5 times in 0.55 s; the range 4 to 6 allows for
            // where the frame steps fall relative to each interval.
            string id = GameManager.createCustomUpdate(0.1f, x => n++, true);
            Engine.RunSeconds(0.55f);
            Assert.InRange(n, 4, 6);
            GameManager.deleteCustomUpdate(id, true);
            int m = n;
            // After deletion, 0.3 s more, enough for three more calls, must add none.
            Engine.RunSeconds(0.3f);
            Assert.Equal(m, n);
        }

        [Fact]
        public void AutoMoveWalksAndCameraTargetTurns()
        {
            Build(new Vector3(0, 0, 20f));
            Engine.RunFrames(2);
            player.AutoMove(new Vector3(3, 0, 0));
            Engine.RunSeconds(2f);
            // AutoMove toward (3, 0, 0) must bring the player within 0.1 of it within 2 s.
            Assert.True(Vector3.Distance(player.transform.position, new Vector3(3, 0, 0)) < 0.1f);
            Quaternion before = CameraController.Instance.transform.rotation;
            CameraController.Instance.MoveThirdPersonCameraTarget(new Vector2(1, 0), 0.5f);
            // A single frame after moving the camera target by (1, 0) with 0.5 must turn the
            // camera more than 10 degrees.
            Engine.RunFrame();
            Assert.True(Quaternion.Angle(before, CameraController.Instance.transform.rotation) > 10f);
        }
    }
}
