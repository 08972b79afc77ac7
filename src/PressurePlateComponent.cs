using System;
using UnityEngine;

/// <summary>
/// A plate on the ground, pressed while a character stands on its trigger; OnPressed is raised when
/// the first character steps on it.
/// </summary>
[RequireComponent(typeof(Collider))]
public class PressurePlateComponent : MonoBehaviour
{
    public Action OnPressed;

    private int charactersOnPlate;

    public bool IsActivate
    {
        get { return charactersOnPlate > 0; }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<CharacterComponent>() != null)
        {
            charactersOnPlate++;

            if (charactersOnPlate == 1 && OnPressed != null)
            {
                OnPressed();
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<CharacterComponent>() != null)
        {
            charactersOnPlate--;
        }
    }
}
