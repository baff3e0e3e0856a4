/*
 * Keeps a pool of child AudioSources for playing sounds. The pool is built on Start, or from the
 * context menu, whenever the number of children differs from SourcesCount.
 */
using UnityEngine;

public class Sounder : MonoBehaviour
{
    public static Sounder Instance;

    AudioSource[] sources;

    public int SourcesCount = 5;

    void Awake()
    {
        if (Instance == null) Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        Refresh();
    }

    /// <summary>
    /// Refresh sound sources
    /// </summary>
    [ContextMenu("Refresh")]
    public void Refresh()
    {
        // If the child count already matches, the existing children are taken as the pool and
        // their sources are collected as they are. Any mismatch destroys every child and builds
        // SourcesCount new sources that do not play on awake and do not loop.
        if (transform.childCount != SourcesCount)
        {
            // The loop runs backwards because DestroyImmediate removes a child at once, which
            // shifts the indices of the children after it.
            for (int i = transform.childCount - 1; i >= 0; i--)
                DestroyImmediate(transform.GetChild(i).gameObject);
            sources = new AudioSource[SourcesCount];
            for (int i = 0; i < SourcesCount; i++)
            {
                GameObject newGO = new GameObject("Source" + (i + 1).ToString());
                newGO.transform.parent = transform;
                newGO.transform.localPosition = Vector3.zero;
                sources[i] = newGO.AddComponent<AudioSource>();
                sources[i].playOnAwake = false;
                sources[i].loop = false;
            }
        }
        else
            sources = GetComponentsInChildren<AudioSource>();
    }

    public void Play(string name)
    {
        // With no volume given, the sound plays at the global sound level from StaticData.
        Play(name, StaticData.Sound);
    }

    public void Play(string name, float volume)
    {
        if (!UserSettings.SoundEnabled || UserSettings.SoundVolume <= 0 || StaticData.Sound <= 0) return;
        if (StaticData.Audio == null || !StaticData.Audio.ContainsKey(name) || StaticData.Audio[name] == null) return;
        if (sources == null) Refresh();
        foreach (AudioSource source in sources)
        {
            if (source != null && !source.isPlaying)
            {
                source.clip = StaticData.Audio[name];
                source.volume = volume;
                source.Play();
                return;
            }
        }
    }
}
