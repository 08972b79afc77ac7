using UnityEngine;

/// <summary>
/// What every item holds, set in the inspector: its id, name, icon, kind and quality, and how many
/// of it there are. HasAttrition and HasEffect tell whether the item's wear and effect data apply.
/// </summary>
[System.Serializable]
public class ItemData
{
    /// <summary>
    /// The kinds of item the windows lay out differently.
    /// </summary>
    public enum TypeEnum
    {
        Weapon,
        Armor,
        Helm
    }

    /// <summary>
    /// Equipment and the windows look items up by this id, for example "C_Charm_Ressurect", so it
    /// has to be unique.
    /// </summary>
    [SerializeField]
    private string id;
    public string Id { get { return id; } }

    [SerializeField]
    private string name;
    public string Name { get { return name; } }

    [SerializeField]
    private string spriteIconName;
    public string SpriteIconName { get { return spriteIconName; } }

    [SerializeField]
    private TypeEnum type;
    public TypeEnum Type { get { return type; } }

    /// <summary>
    /// Picks the frame drawn around the icon.
    /// </summary>
    [SerializeField]
    private int quality;
    public int Quality { get { return quality; } }

    /// <summary>
    /// Stackable items show their quantity beside the icon.
    /// </summary>
    [SerializeField]
    private bool stackable;
    public bool Stackable { get { return stackable; } }

    /// <summary>
    /// When set, each use takes one from Quantity, and the item is spent at 0.
    /// </summary>
    [SerializeField]
    private bool useQuantity;
    public bool UseQuantity { get { return useQuantity; } }

    [SerializeField]
    private int quantity;
    public int Quantity { get { return quantity; } set { quantity = value; } }

    [SerializeField]
    private bool hasAttrition;
    public bool HasAttrition { get { return hasAttrition; } }

    [SerializeField]
    private bool hasEffect;
    public bool HasEffect { get { return hasEffect; } }
}
