/*
 * Moves this object toward the first popup in ActivePopups and taps it, but only while active is
 * set and pause is clear. PopupChangeActiveHandler keeps that list in the order popups opened.
 * ChangeActive switches the helper on or off and recolours its particles. Particles play only
 * while the helper is active and at least one popup is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoClicker : MonoBehaviour
{
    public List<Popup> ActivePopups;
    public ParticleSystem[] particles;
    /// <summary>
    /// Set by TimeScaleChangedHandler; while true the coroutine idles and particle playback is
    /// frozen.
    /// </summary>
    bool pause;
    private bool active;
    private void Awake()
    {
        foreach (var particle in particles)
        {
            particle.Stop();
        }

        // The loop runs for the object's whole life; active starts false, so nothing moves until
        // ChangeActive(true).
        StartCoroutine(MoveAndClick());
    }
    [ContextMenu("Wait")]
    void Wait()
    {
        foreach (var particle in particles)
        {
            particle.Stop();
        }
    }
    [ContextMenu("WakeUp")]

    void WakeUp()
    {
        foreach (var particle in particles)
        {
            particle.Play();
        }

    }

    public void TimeScaleChangedHandler(bool value)
    {
        foreach (var particle in particles)
        {
            if (value)
            {
                particle.playbackSpeed = 0f;
            }
            else
            {
                // Playback speed is the inverse of nowTimeScale, so a scale of 2 gives 0.5.
                particle.playbackSpeed = 1f / StaticData.nowTimeScale;
            }
        }
        pause = value;
    }

    public void PopupChangeActiveHandler(Popup obj, bool isActive)
    {

        // This check runs before the add, so Count is still zero when the first popup opens;
        // particles then resume only if the helper is active.
        if (ActivePopups.Count == 0 && isActive)
        {
            if (active)
            {
                WakeUp();
            }

        }
        if (isActive)
        {
            ActivePopups.Add(obj);
        }
        else
        {
            ActivePopups.Remove(obj);
        }
        if (ActivePopups.Count == 0)
        {
            Wait();
        }
    }

    IEnumerator MoveAndClick()
    {
        while (true)
        {
            if (!pause && active)
            {

                if (ActivePopups.Count > 0)
                {
                    // The target sits 0.6 units above the popup, and MoveTowards covers at most 4
                    // units per second of deltaTime.
                    var target = ActivePopups[0].transform.position + new Vector3(0, 0.6f);
                    transform.position = Vector3.MoveTowards(transform.position, target, Time.deltaTime * 4);
                    // A squared distance of 0.01 means within 0.1 units; Tap(true) repeats on
                    // every fixed step while the helper stays there.
                    if ((transform.position - target).sqrMagnitude < 0.01f)
                    {
                        ActivePopups[0].Tap(true);
                    }
                }
                yield return new WaitForFixedUpdate();
            }
            else
            {
                yield return null;
            }

        }
    }


    public void ChangeActive(bool value)
    {


        foreach (var particle in particles)
        {
            // Green in virus mode and red otherwise, applied whether the helper is being enabled
            // or disabled.
            if (StaticData.isVirusGame)
            {
                particle.startColor = new Color32(0, 150, 0, 255);
            }
            else
            {
                particle.startColor = new Color32(150, 0, 0, 255);
            }


        }
        active = value;
        if(value && ActivePopups.Count>0)
        {
            WakeUp();
        }
        else
        {
            Wait();
        }
    }


}
