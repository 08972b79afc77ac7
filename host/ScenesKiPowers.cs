// The level's ki powers beside Falling Leafs, as prefabs the KiPowersManager copies when the player invokes
// one from the HUD, and the composer whose step unlocks a skill.
using System;
using System.Linq;
using KiPowers;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The ki powers the player has equipped, each at level 1, in the order of the HUD's options.</summary>
        private static readonly KiPowerBase.IdEnum[] EquipedKiPowerIds =
        {
            KiPowerBase.IdEnum.FallingLeafs, KiPowerBase.IdEnum.TigerSlice, KiPowerBase.IdEnum.Executioner, KiPowerBase.IdEnum.HundredSwords,
            KiPowerBase.IdEnum.KoiStrenght, KiPowerBase.IdEnum.WarShout, KiPowerBase.IdEnum.StrikeDown, KiPowerBase.IdEnum.FoxWits,
            KiPowerBase.IdEnum.WindOfDeath, KiPowerBase.IdEnum.DragonWrath, KiPowerBase.IdEnum.NoMind,
        };

        private static MyKiPowerStruct[] EquipedKiPowers()
        {
            return EquipedKiPowerIds.Select(id => new MyKiPowerStruct { id = id, level = 1 }).ToArray();
        }

        /// <summary>The HUD icons of the equipped powers, "_on" or "_off".</summary>
        private static string[] KiPowerSprites(string state)
        {
            return EquipedKiPowerIds.Select(id => "GUI_kipower_" + id.ToString().ToLowerInvariant() + state).ToArray();
        }

        /// <summary>The KiPowersManager's prefab of each power.</summary>
        private static object[] KiPowersSetup()
        {
            KiPowerBase[] prefabs =
            {
                FallingLeafsPrefab(), TigerSlicePrefab(), ExecutionerPrefab(), HundredSwordsPrefab(), KoiStrenghtPrefab(), WarShoutPrefab(),
                StrikeDownPrefab(), BlockPrefab<FoxWits>(2f), WindOfDeathPrefab(), DragonWrathPrefab(), BlockPrefab<NoMind>(3f),
            };
            return prefabs.Select(p => Data(typeof(KiPowersManager), "KiPowerInspectorStruct", "id", p.Id, "prefab", p)).ToArray();
        }

        /// <summary>A power's prefab of the class named after its id, with its icons, ki cost and damage, and its own fields.</summary>
        private static T KiPowerPrefab<T>(GameObject prefab, int kiCost, float damage, params object[] fields) where T : KiPowerBase
        {
            var id = (KiPowerBase.IdEnum)Enum.Parse(typeof(KiPowerBase.IdEnum), typeof(T).Name);
            string sprite = "GUI_kipower_" + id.ToString().ToLowerInvariant();
            T power = Add<T>(prefab, "id", id, "activeSpriteName", sprite + "_on", "inactiveSpriteName", sprite + "_off", "kiCost", new[] { kiCost }, "damage", new[] { damage });
            for (int i = 0; i < fields.Length; i += 2) Engine.SetField(power, (string)fields[i], fields[i + 1]);
            return power;
        }

        /// <summary>An effect of the power, faded in and out by its tween; clear until played forward, unless shown.</summary>
        private static TweenAlphaComponent KiEffect(string name, Transform parent, bool shown)
        {
            GameObject effect = Make(name, Vector3.zero, parent);
            effect.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(Shader.Find("Particles/Additive")) { color = shown ? Color.white : Color.clear } };
            return Add<TweenAlphaComponent>(effect, "duration", 0.5f);
        }

        /// <summary>The power's hit trigger: a trigger box at a place before or around the owner, off until the power turns it on.</summary>
        private static T WithHitTrigger<T>(T power, Vector3 position, Vector3 size) where T : KiPowerBase
        {
            GameObject trigger = Make("HitTrigger", position, power.transform);
            Box(trigger, size, true);
            Engine.SetField(power, "hitTriggers", new[] { Add<KiPowerHitTrigger>(trigger, "kiPower", power) });
            return power;
        }

        private static void AddSound(GameObject prefab, string clip)
        {
            prefab.AddComponent<AudioSource>().clip = new AudioClip { name = clip };
        }

        /// <summary>For six seconds each attack also sweeps the other hostiles in reach, for half the weapon's hit, its arc 30 degrees wider.</summary>
        private static TigerSlice TigerSlicePrefab()
        {
            GameObject prefab = Engine.CreatePrefab("TigerSlice");
            return KiPowerPrefab<TigerSlice>(prefab, 5, 0f, "duration", new[] { 6 }, "damagePercent", new[] { 0.5f }, "extraAttackAngleRange", new[] { 30f },
                "tweenKiEffect", KiEffect("TigerAura", prefab.transform, false));
        }

        /// <summary>For six seconds five more faces of the die are criticals, and criticals hit half as hard again; the ground breaks.</summary>
        private static Executioner ExecutionerPrefab()
        {
            GameObject prefab = Engine.CreatePrefab("Executioner");
            return KiPowerPrefab<Executioner>(prefab, 5, 0f, "duration", new[] { 6f }, "criticalRangeSubtract", new[] { 5 }, "criticalFactorMultiplier", new[] { 1.5f },
                "tweenAlphaKiEffect", KiEffect("ExecutionerAura", prefab.transform, false), "brokenEffect", KiEffect("BrokenGround", prefab.transform, true));
        }

        /// <summary>Spectral swords strike the hostiles before the owner.</summary>
        private static HundredSwords HundredSwordsPrefab()
        {
            GameObject prefab = Engine.CreatePrefab("HundredSwords");
            GameObject swords = Make("SpectralSwords", Vector3.zero, prefab.transform);
            swords.SetActive(false);
            AddSound(prefab, "Swords");
            HundredSwords power = KiPowerPrefab<HundredSwords>(prefab, 10, 25f, "spectralEffect", swords, "timeToUnparentSpectral", 0.3f, "timeToTurnOnHitTrigger", 0.2f, "timeToDestroyKiPower", 1f);
            return WithHitTrigger(power, new Vector3(0f, 1f, 2.5f), new Vector3(3f, 2f, 4f));
        }

        /// <summary>For six seconds the owner's attack power is half as strong again; two carps circle it.</summary>
        private static KoiStrenght KoiStrenghtPrefab()
        {
            GameObject prefab = Engine.CreatePrefab("KoiStrenght");
            GameObject graphic = Make("KoiGraphic", Vector3.zero, prefab.transform);
            return KiPowerPrefab<KoiStrenght>(prefab, 5, 0f, "duration", new[] { 6f }, "attackPowerMultiplier", new[] { 1.5f }, "graphicObject", graphic,
                "tweenAlphaCarpa1", KiEffect("Carp1", graphic.transform, false), "tweenAlphaCarpa2", KiEffect("Carp2", graphic.transform, false),
                "tweenAlphaKiParticleEffect", KiEffect("KoiAura", prefab.transform, false));
        }

        /// <summary>A shout that hits the hostiles around the owner, knocking down for three seconds those left with less than 50 ki.</summary>
        private static WarShout WarShoutPrefab()
        {
            GameObject prefab = Engine.CreatePrefab("WarShout");
            AddSound(prefab, "Shout");
            WarShout power = KiPowerPrefab<WarShout>(prefab, 10, 10f, "duration", new[] { 3f }, "enemiesKiThreshold", new[] { 50 }, "timeToTurnOnHitTrigger", 0.2f,
                "timeToStopKiPower", 1f, "tweenKiEffect", KiEffect("ShoutWave", prefab.transform, false), "particle", Make("ShoutDust", Vector3.zero, prefab.transform).AddComponent<ParticleSystem>());
            return WithHitTrigger(power, new Vector3(0f, 1f, 0f), new Vector3(8f, 2f, 8f));
        }

        /// <summary>For six seconds the owner's hits knock down the hostiles left with less than 40 ki.</summary>
        private static StrikeDown StrikeDownPrefab()
        {
            GameObject prefab = Engine.CreatePrefab("StrikeDown");
            return KiPowerPrefab<StrikeDown>(prefab, 5, 0f, "duration", new[] { 6f }, "enemiesKiThreshold", new[] { 40 }, "tweenAlphaKiEffect", KiEffect("StrikeDownAura", prefab.transform, false));
        }

        /// <summary>Fox Wits and No Mind: for six seconds the owner blocks every hit, its defence power multiplied.</summary>
        private static T BlockPrefab<T>(float defencePowerMultiplier) where T : KiPowerBase
        {
            GameObject prefab = Engine.CreatePrefab(typeof(T).Name);
            return KiPowerPrefab<T>(prefab, 5, 0f, "duration", new[] { 6f }, "defencePowerMultiplier", new[] { defencePowerMultiplier },
                "tweenAlphaKiEffect", KiEffect(typeof(T).Name + "Aura", prefab.transform, false));
        }

        /// <summary>A gust that hits the hostiles in a long stretch before the owner.</summary>
        private static WindOfDeath WindOfDeathPrefab()
        {
            WindOfDeath power = KiPowerPrefab<WindOfDeath>(Engine.CreatePrefab("WindOfDeath"), 10, 20f, "knockBack", new[] { 2 }, "timeToTurnOnHitTrigger", 0.2f,
                "timeToTurnOffHitTrigger", 0.5f, "timeToDestroyKiPower", 1f);
            return WithHitTrigger(power, new Vector3(0f, 1f, 3f), new Vector3(4f, 2f, 6f));
        }

        /// <summary>The dragon's breath hits the hostiles around the owner and holds them still for three seconds.</summary>
        private static DragonWrath DragonWrathPrefab()
        {
            DragonWrath power = KiPowerPrefab<DragonWrath>(Engine.CreatePrefab("DragonWrath"), 10, 15f, "freezeTime", new[] { 3 }, "timeToTurnOnHitTrigger", 0.3f,
                "timeToTurnOffHitTrigger", 0.5f, "timeToDestroyKiPower", 1f);
            return WithHitTrigger(power, new Vector3(0f, 1f, 0f), new Vector3(6f, 2f, 6f));
        }

        /// <summary>A composer that the player walks into, as often as it likes, whose one step unlocks the perfect parry.</summary>
        private static void BuildSkillUnlock()
        {
            GameObject composer = Make("SkillComposer", new Vector3(0f, 0f, -10f));
            Box(composer, new Vector3(2f, 2f, 2f), true);
            Add<UnlockSkillGameAction>(Make("UnlockSkillStep", Vector3.zero, composer.transform), "id", SkillData.IdEnum.PerfectParry);
            Add<GameActionsComposer>(composer, "activateOnTriggerEnter", true, "isReusable", true, "isCinematic", false);
        }
    }
}
