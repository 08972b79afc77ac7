/*
 * Opens the attached gate after a delay once every listed pressure plate is active and every
 * listed enemy is dead. Awake subscribes UnlockGate to each plate's press event and each enemy's
 * death event, so each such event re-checks all conditions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(GateComponent))]
public class TriggeredGateController : MonoBehaviour
{
    [SerializeField]
    private float delay;

    [SerializeField]
    private PressurePlateComponent[] pressurePlates;

    [SerializeField]
    private EnemyComponent[] enemies; // enemies representing the conditions to open this gate

    private GateComponent gate;

    private void Awake()
    {
        gate = GetComponent<GateComponent>();

        // actions pairing -- when one of this events happens, UnlockGate is invoked
        for (int i = 0; i < pressurePlates.Length; i++)
        {
            pressurePlates[i].OnPressed += UnlockGate;
        }

        for (int i = 0; i < enemies.Length; i++)
        {
            enemies[i].OnDeathAction += UnlockGate;
        }
    }

    /// <summary>
    /// With both arrays empty every call opens the gate; each call that finds all conditions met
    /// starts its own delayed OpenGate, so Open can run more than once.
    /// </summary>
    public void UnlockGate()
    {
        bool allConditionsMet = true;

        for (int i = 0; i < pressurePlates.Length; i++)
        {
            if (!pressurePlates[i].IsActivate)
            {
                allConditionsMet = false;
            }
        }

        for (int i = 0; i < enemies.Length; i++)
        {
            if (!enemies[i].IsDead())
            {
                allConditionsMet = false;
            }
        }

        if (allConditionsMet)
        {
            StartCoroutine(OpenGate());
        }
    }

    public IEnumerator OpenGate()
    {
        yield return new WaitForSeconds(delay);

        gate.Open();
    }
}
