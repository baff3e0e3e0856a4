/*
 * One animated tutorial card. StartPlay restarts its Animator at a speed scaled to the game time
 * scale and hides the play overlay. StopPlay freezes and resets the animation, shows the overlay,
 * and stops the coroutines of the card's setTextScript.
 */
using UnityEngine;

public class TutorialCard : MonoBehaviour {
    public CanvasGroup PlayPanel;
    Animator AnimCard;
    setTextScript mySettext;
    public bool Started = false;		    

    public void Awake()
    {
        AnimCard = GetComponent<Animator>();
        mySettext = GetComponent<setTextScript>();
    }

    public void StartPlay()
    {
        Started = true;
        AnimCard.Rebind();
        AnimCard.SetBool("Active", true);
        // The speed is the inverse of the time scale, so nowTimeScale 2 plays the card at half
        // speed.
        AnimCard.speed = 1f / StaticData.nowTimeScale;
        PlayPanel.alpha = 0f;
    }

    public void StopPlay()
    {
        Started = false;
        AnimCard.SetBool("Active", false);
        AnimCard.speed = 0f;
        // Rebinding after speed 0 returns the animator to its default pose, ready for the next
        // StartPlay.
        AnimCard.Rebind();
        PlayPanel.alpha = 1f;
        mySettext.StopAllCoroutines();
    }
}
