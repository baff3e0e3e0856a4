/*
 * Buys shop item 2 when the shown picture is one of Sprites[2] to Sprites[5] and the lock image is
 * visible. Sprites[0] and Sprites[1] do nothing, and any other picture logs an error.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckItem : MonoBehaviour 
{

    public Sprite[] Sprites;
    public Image curImage;

    public Image LockImage;

    public void CheckVirus()
    {
        Debug.Log("CheckVirus!");

        if (curImage.sprite == Sprites[0] || curImage.sprite == Sprites[1])
        {

        }
        else if (curImage.sprite == Sprites[2] || curImage.sprite == Sprites[3])
        {
            if (isLock())
            {
                ShopController.Instance.BuyItem(2);
            }
        }
        else if (curImage.sprite == Sprites[4] || curImage.sprite == Sprites[5])
        {
            if (isLock())
            {
                ShopController.Instance.BuyItem(2);
            }
        }
        else
        {
            CDebug.LogError("INCORRECT SPRITE", null);
        }
    }


    private bool isLock()
    {
        // Locked needs both the lock object active itself and its Image enabled; activeSelf
        // ignores the state of parent objects.
        if (LockImage.gameObject.activeSelf && LockImage.enabled)
        {
            return true;
        }
        return false;
    }
}
