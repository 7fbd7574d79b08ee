using UnityEngine;

/// <summary>
/// The box beside its NodeComponent: its icon tells the kind of box.
/// </summary>
public class BoxBehaviour : MonoBehaviour
{
    [SerializeField]
    private Sprite _RewardBoxIcon;
    [SerializeField]
    private Sprite _RandomBoxIcon;
    [SerializeField]
    private Sprite _ShopBoxIcon;

    public void SetIcon(BoxEnums.BoxId boxId)
    {
        Sprite icon = _ShopBoxIcon;
        if (boxId == BoxEnums.BoxId.RewardBox)
        {
            icon = _RewardBoxIcon;
        }
        else if (boxId == BoxEnums.BoxId.RandomBox)
        {
            icon = _RandomBoxIcon;
        }
        GetComponent<NodeComponent>().SetSprite(icon);
    }
}
