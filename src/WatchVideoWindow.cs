/*
 * Dialog that offers 20 DNA for watching an ad. Accept grants the DNA only when the device reports
 * a carrier or LAN connection, and then shows an interstitial. Accept and Cancel both hide the
 * message panel, and Cancel also calls ChangeSpeed(1).
 */
using UnityEngine;
using UnityEngine.UI;

public class WatchVideoWindow : MenuDialogWindow {
    public GameObject MessagePanel;

    public void ShowWindow(string text)
    {
        // Every "20" in the text is wrapped in orange as "+20", and literal backslash-n sequences
        // become real line breaks.
        message.Text = text.Replace("20", "<color=orange>+20</color>").Replace("\\n", "\n");
        base.ShowWindows();
    }

    public override void OnBackClick() {
        base.OnBackClick();
    }

    public void Accept()
    {
        // With no network connection, no DNA is given and no ad is shown, but the panel still
        // hides.
        if( Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork )
        {
            StaticData.NowDna += 20;
            // The controller is told about the 20 coins so it can react to the change, and
            // ChangeSpeed(0) is called before the ad is shown.
            WindowsController.Instance.gameController.CoinsChangedEventHandler(20);

            WindowsController.Instance.ChangeSpeed(0);

            AMEvents.Ad.Interstitial.Show();
        }

        MessagePanel.SetActive(false);
    }

    public void Cancel()
    {
        WindowsController.Instance.ChangeSpeed(1);

        MessagePanel.SetActive(false);
    }
}
