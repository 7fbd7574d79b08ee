/*
 * Sprite button that sends its linked item node back to storage. While pressed, it sets the
 * accessory manager's recover/save flag to true, and it clears the flag after release. Only the
 * DEFAULT type greys the sprite while held.
 */
using UnityEngine;

public class AccessoryRecover : MonoBehaviour
{
    public enum BIN_TYPE
    {
        DEFAULT     = 0,
        NORMAL      = 1,
    }

    public BIN_TYPE btnType;
    


    SpriteRenderer  render;
    [SerializeField]
    private NodeItemAccessory _NodeItemAccessory;
    void Start()
    {
        render = GetComponent<SpriteRenderer>();
    }

    void OnMouseDown()
    {
        if(btnType == BIN_TYPE.DEFAULT)
        {
             render.color = Color.gray;
        }
        Singleton<AccessoryManager>.Instance.AccessRecoverSave(true);
    }

    void OnMouseUp()
    {
        if(btnType == BIN_TYPE.DEFAULT)
        {
            render.color = Color.white;
        }
        // BtnRecover runs while the flag set in OnMouseDown is still true; the flag is cleared
        // only after it returns.
        _NodeItemAccessory.BtnRecover();

        Singleton<AccessoryManager>.Instance.AccessRecoverSave(false);
    }
}
