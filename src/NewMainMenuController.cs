/*
 * Switches the main menu's panels and carries the player from mode choice to difficulty to loading
 * the game scene. SetModeNumber records the chosen mode, shows its picture, localized name and
 * description, and a lock overlay decided by CheckBuyedModes from store ownership, then stores an
 * unlocked mode under PlayMode. SetLevelModeOpen then either opens difficulty selection or starts the
 * bundle purchase. ChangeDifficult and StartPlayLoad set StaticData flags for a new or loaded game
 * before loading the scene. Most navigation calls also ask SpecialOfferWindow to show its offer.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewMainMenuController : MonoBehaviour
{
    public GameObject MainPanel;
    public GameObject ShopPanel;
    public GameObject SettingsPanel;
    public GameObject SetGameModePanel;
    public GameObject SetLevelModePanel;
    public GameObject NewGameLoadPanel;

    [Header("Pandemia options:")]
    public Image PandemiaImage;
    public Text PandemiaNameText;
    public Text PandemiaDescText;
    public GameObject LockedPandemia;

    public GameObject[] PandemiaObjects;
    public Sprite[] PandemiaSprites;

    private int ModeNumber;

    public void Start()
    {
        SetGameModePanel.SetActive(false);
        SetLevelModePanel.SetActive(false);
        NewGameLoadPanel.SetActive(false);

        MainPanel.SetActive(true);
    }

    public void OpenSettingsPanel()
    {
        SpecialOfferWindow.Instance.ShowSpecialOfferWindow();
        MainPanel.SetActive(false);
        SettingsPanel.SetActive(true);
    }

    public void OpenGameParameters()
    {
        StaticData.isVirusGame = true;
        SpecialOfferWindow.Instance.ShowSpecialOfferWindow();

        // First play goes straight to mode choice; otherwise an existing save offers new-or-load
        // first.
        if (SavesController.current.isFirstPlay())
        {
            CloseAll();
            SetGameModePanel.SetActive(true);
            SetModeNumber(0);
        }
        else
        {
            if (SavesController.current.HasSave())
            {
                CloseAll();
                NewGameLoadPanel.SetActive(true);
            }
            else
            {
                CloseAll();
                SetGameModePanel.SetActive(true);
                SetModeNumber(0);
                LockedPandemia.SetActive(false);
            }
        }
    }

    public void SetLevelModeOpen()
    {
        SpecialOfferWindow.Instance.ShowSpecialOfferWindow();
        if (CheckBuyedModes(ModeNumber))
        {
            CloseAll();
            SetLevelModePanel.SetActive(true);
        }
        else
        {
            // A locked mode starts the purchase of store entry 2, which CheckBuyedModes treats as
            // unlocking every mode.
            ShopController.Instance.BuyItem(2);
        }
    }

    public void SetLevelModeClose()
    {
        CloseAll();
        SpecialOfferWindow.Instance.ShowSpecialOfferWindow();
        SetGameModePanel.SetActive(true);
    }

    public void SetGameModeClose()
    {
        CloseAll();
        SpecialOfferWindow.Instance.ShowSpecialOfferWindow();
        if (SavesController.current.HasSave())
        {
            NewGameLoadPanel.SetActive(true);
        }
        else
        {
            MainPanel.SetActive(true);
        }
    }

    public void SetModeNumber(int modeNumber)
    {
        ModeNumber = modeNumber;

        if (CheckBuyedModes(modeNumber))
        {
            LockedPandemia.SetActive(false);
        }
        else
        {
            LockedPandemia.SetActive(true);
        }

        // The previous sprite is kept for out-of-range modes, but PandemiaObjects must have an
        // entry for every mode passed in.
        if(modeNumber < PandemiaSprites.Length)
        {
            PandemiaImage.sprite = PandemiaSprites[modeNumber];
        }        

        TranslateModes descModes = PandemiaObjects[modeNumber].GetComponentInChildren<TranslateModes>();
        if (descModes != null)
        {
            // Reads the TranslateModes fields directly; a blank key falls back to the stored plain
            // text.
            PandemiaNameText.text = descModes.Key.Length > 0 ? Localizator.GetString(descModes.Key) : descModes.NameValue;
            PandemiaDescText.text = descModes.DescKey.Length > 0 ? Localizator.GetString(descModes.DescKey) : descModes.DescValue;
        }

        if (CheckBuyedModes(modeNumber))
            PlayerPrefsHelper.SetInt("PlayMode", modeNumber);

    }

    private bool CheckBuyedModes(int mode)
    {
        // Modes 0 and 1 are free. Entry 2 or the paid version unlocks all modes; entry 0 unlocks
        // modes 2 and 3, and entry 1 unlocks modes 4 and 5. E.g. mode 4 with only entry 0 bought
        // stays locked, and mode 6 and up need entry 2 or the paid version.
        if (mode < 2)
        {
            return true;
        }

        if (DDDStoreManager.Instance.nonconsumables[2].bought || (DDDStoreManager.Instance.nonconsumables[0].bought && mode < 4) || (DDDStoreManager.Instance.nonconsumables[1].bought && mode > 3 && mode < 6) || !FreeOrPaidVersion.freeVersion)
        {
            return true;
        }

        return false;
    }

    public void ChangeDifficult(int value)
    {
        // 1 gives 0.5, 2 gives 0.8 and any other value gives 0.2.
        StaticData.NowDifficult = value == 1 ? 0.5f : (value == 2 ? 0.8f : 0.2f);
        // A false loadedGame marks a fresh game, as opposed to StartPlayLoad, which sets it true.
        StaticData.loadedGame = false;
        StaticData.isVirusGame = true;
        CustomLevelLoader.LoadLevel("game");
    }

    public void StartPlayLoad()
    {
        StaticData.loadedGame = true;
        StaticData.isVirusGame = true; 

        SettingsPanel.SetActive(false);
        MainPanel.SetActive(false);
        NewGameLoadPanel.SetActive(false);
        SetGameModePanel.SetActive(false);

        CustomLevelLoader.LoadLevel("game");
    }

    public void StartPlayVirus()
    {
        StaticData.loadedGame = false;
        SpecialOfferWindow.Instance.ShowSpecialOfferWindow();
        SettingsPanel.SetActive(false);
        MainPanel.SetActive(false);
        NewGameLoadPanel.SetActive(false);
        SetGameModePanel.SetActive(true);
        SetModeNumber(0);
    }

    /// <summary>
    /// Hides every panel, leaving callers to activate the one they want.
    /// </summary>
    public void CloseAll()
    {
        SettingsPanel.SetActive(false);
        MainPanel.SetActive(false);
        NewGameLoadPanel.SetActive(false);
        ShopPanel.SetActive(false);
        SetLevelModePanel.SetActive(false);
        SetGameModePanel.SetActive(false);
    }

    public void OpenMainPanel()
    {
        SpecialOfferWindow.Instance.ShowSpecialOfferWindow();
        SettingsPanel.SetActive(false);
        MainPanel.SetActive(true);
        NewGameLoadPanel.SetActive(false);
        ShopPanel.SetActive(false);
        SetLevelModePanel.SetActive(false);
        SetGameModePanel.SetActive(false);
    }

    public void OpenShop()
    {
        MainPanel.SetActive(false);
        ShopPanel.SetActive(true);
    }

    private void OpenShopFromModePanel()
    {
        MainPanel.SetActive(false);
        SetGameModePanel.SetActive(false);
        ShopPanel.SetActive(true);
    }

    public void CloseShop()
    {
        MainPanel.SetActive(true);
        ShopPanel.SetActive(false);
    }

}
