/*
 * On activation, finds one quest item by id in a backpack, takes it out and destroys its object,
 * then completes the GameAction.
 */
using UnityEngine;

[RequireComponent(typeof(GameAction)), AddComponentMenu("GameActions/CustomAction/RemoveQuestItemGameAction")]
public class RemoveQuestItemGameAction : MonoBehaviour
{
    private GameAction gameAction;

    [SerializeField]
    private string questItemId;
    [SerializeField]
    private Backpack targetBackpack;

    private void Awake()
    {
        gameAction = GetComponent<GameAction>();
    }

    private void Start()
    {
        gameAction.OnActivate += ObjectOnActivated;
    }

    private void ObjectOnActivated(GameAction obj)
    {
        // A missing backpack, an empty id or an unknown item leaves everything unchanged, but the
        // action still completes.
        if((targetBackpack != null)&& !string.IsNullOrEmpty(questItemId))
        {
            Item questItem = targetBackpack.GetQuestItemById(questItemId);

            if(questItem != null)
            {
                // The item is taken out of the backpack first, then its GameObject is destroyed.
                targetBackpack.UnpackQuestItem(questItem);
                Destroy(questItem.gameObject);
            }
        }

        gameAction.Done();
    }
}
