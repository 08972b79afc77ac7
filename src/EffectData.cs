using UnityEngine;

/// <summary>
/// What an item does when it is worn or used: an effect id, up to three arguments kept as text,
/// and the description the windows show. The meaning of the arguments depends on the effect; for
/// "Armor" they are the protection, encumbrance and deflection factors.
/// </summary>
[System.Serializable]
public class EffectData
{
    [SerializeField]
    private string effectId;
    public string EffectId { get { return effectId; } }

    [SerializeField]
    private string arg0;
    public string Arg0 { get { return arg0; } }

    [SerializeField]
    private string arg1;
    public string Arg1 { get { return arg1; } }

    [SerializeField]
    private string arg2;
    public string Arg2 { get { return arg2; } }

    [SerializeField]
    private string effectDescription;
    public string EffectDescription { get { return effectDescription; } }
}
