/*
 * Ramps the sibling AudioSource volume linearly from From to To over FadeTime seconds. It then
 * sets To exactly and optionally stops the source. Finally it either removes itself or just
 * disables itself.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioFader : MonoBehaviour {
    public bool DestroyOnEnd = true;
    public bool StopOnEnd;
    public float FadeTime = 1.5f;


    public float From;
    public float To;

    AudioSource s;
    float timer;

	// Use this for initialization
	void Start () 
    {
        s = GetComponent<AudioSource>();
        s.volume = From;
        enabled = true;
	}
	
	// Update is called once per frame
	void Update () 
    {
        // When deltaTime is zero, fixedDeltaTime is used instead, so a fade still advances while
        // game time is stopped.
        Process(Time.deltaTime == 0 ? Time.fixedDeltaTime : Time.deltaTime); 
	}

    void Process(float delta)
    {
        if (timer > FadeTime)
        {
            s.volume = To;
            if (StopOnEnd)
                s.Stop();
            if (DestroyOnEnd)
                Destroy(this);
            else
            {
                enabled = false;
            }
        }
        else
        {
			// Example: From 0, To 1, FadeTime 1.5, timer 0.75 gives 0.5.
			s.volume = Mathf.Lerp(From, To, (timer) / FadeTime);
			timer += delta;
        }
    }
}
