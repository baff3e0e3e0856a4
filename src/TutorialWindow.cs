/*
 * Tutorial window that manages a list of cards and particle systems around the base fade. Showing
 * activates the tutorial content and slows the particles. Once the fade-in finishes, the particles
 * become visible at a speed matched to the time scale and the first card starts. Closing stops
 * every card and particle system, hides the content, and makes the particles transparent once the
 * fade-out ends. The open and close handlers each unsubscribe themselves, so they run once per
 * show or close.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialWindow : WindowsGame
{
    public List<TutorialCard> Cards;


    public List<ParticleSystem> Particles;
    Animator myAnim;
    public GameObject Tutorial;

    protected override void Awake()
    {
        base.Awake();
        myAnim = GetComponent<Animator>();
    }

    public override void CloseWindows()
    {
        base.CloseWindows();
        foreach (TutorialCard card in Cards)
        {
            card.StopAllCoroutines();
            card.StopPlay();
        }

        foreach (ParticleSystem part in Particles)
        {
            part.Stop();
            // Speed 100 lets the stopped particles finish their remaining playback almost at once.
            part.playbackSpeed = 100;
        }

        Tutorial.SetActive(false);
        WinClosedEvent += ClosedWindow;
    }

    void ClosedWindow()
    {
        WinClosedEvent -= ClosedWindow;
        for (int i = 0; i < Particles.Count; i++)
        {
            Color temp = Particles[i].startColor;
            // Index 3 of a Color is its alpha, so the particles start invisible the next time they
            // emit.
            temp[3] = 0;
            Particles[i].startColor = temp;
        }
    }

    void ShowedWindow()
    {
        WinOpenedEvent -= ShowedWindow;
        for (int i = 0; i < Particles.Count; i++)
        {
            Color temp = Particles[i].startColor;
            temp[3] = 1f;
            Particles[i].startColor = temp;
            Particles[i].playbackSpeed = 1 / StaticData.nowTimeScale;
        }

        myAnim.speed = 1 / StaticData.nowTimeScale;


        foreach (TutorialCard card in Cards)
        {
            card.StopPlay();
        }
        // Every card is stopped first so that only the first card plays after opening.
        Cards[0].StartPlay();
    }

    public override void ShowWindows()
    {
        Tutorial.SetActive(true);
        base.ShowWindows();
        foreach (ParticleSystem part in Particles)
        {
            // The particles run at half speed during the fade-in. ShowedWindow then sets their
            // real speed.
            part.playbackSpeed = 0.5f;
        }
        WinOpenedEvent += ShowedWindow;
    }

    public void PlayCard(int index)
    {
        // Tapping a card that is already playing does nothing, so it does not restart.
        if (!Cards[index].Started)
        {
            foreach (TutorialCard card in Cards)
            {
                card.StopPlay();
            }
            Cards[index].StartPlay();
        }
    }
}
