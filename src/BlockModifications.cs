/*
 * Checks the global infected count every frame. The first time it exceeds zero, it turns on the
 * mod button's Image and Button and the disease Text; checkUnlock makes this happen only once.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlockModifications : MonoBehaviour {

    public CanvasRenderer ButtonMod;
    public CanvasRenderer TextDesease;

    bool checkUnlock;

    void Awake()
    {
        checkUnlock = true;
    }

    void Update () {

        if (StaticData.NowInfected > 0 && checkUnlock)
        {
            ButtonMod.GetComponent<Image>().enabled = true;
            ButtonMod.GetComponent<Button>().enabled = true;
            TextDesease.GetComponent<Text>().enabled = true;
            checkUnlock = false;
        }
	}
}
