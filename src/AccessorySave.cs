/*
 * Sprite button that greys while pressed and, on release, asks its linked item node to save itself
 * to the scene. The accessory manager's recover/save flag stays true from the press until that
 * call has returned.
 */
using UnityEngine;

public class AccessorySave : MonoBehaviour
{

    SpriteRenderer  render;
    [SerializeField]
    private NodeItemAccessory _NodeItemAccessory;
    void Start()
    {
        render = GetComponent<SpriteRenderer>();
    }

    void OnMouseDown()
    {
        render.color = Color.gray;
        Singleton<AccessoryManager>.Instance.AccessRecoverSave(true);
    }

    void OnMouseUp()
    {
        render.color = Color.white;
        Debug.Log("Btn Save Click");
        _NodeItemAccessory.BtnSave();

        Singleton<AccessoryManager>.Instance.AccessRecoverSave(false);
    }

}
