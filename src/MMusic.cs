/*
 * Keeps one persistent music object per game object name. The first instance with a name is
 * registered in a static table and survives scene loads, while later copies stop and destroy
 * themselves. Static members set the volume, stop, and swap clips on every registered source. With
 * fading, each object's running coroutines are cancelled and ChangingClip is started. It lowers
 * the volume to near zero, swaps and restarts the clip, then raises the volume toward
 * StaticData.Music.
 */
using UnityEngine;
using System.Collections;

// Класс для воспроизведения фоновой музыки
public class MMusic : MonoBehaviour
{
    // Набор всех источников музыки
    public static Hashtable musics;

    // Ссылка на источник звука
    public AudioSource audio;

    /// Громкость воспроизведения мелодии
    static float _volume = 1;

    /// <summary>
    /// The setter stores the value and pushes it to every registered source; sources that register
    /// later pick it up in Awake.
    /// </summary>
    static public float volume
    {
        get { return MMusic._volume; }
        set
        {
            MMusic._volume = value;
            if (musics != null)
            {
                foreach (MMusic i in musics.Values)
                {
                    i.GetComponent<AudioSource>().volume = _volume;
                }
            }
        }
    }

    // Будет предотвращена загрузка двух одинаковых источников музыки 
    void Awake()
    {
        // Определяем ссылку на источник музыки
        audio = this.GetComponent<AudioSource>();

        // Создаем хэш-таблицу с источниками музыки (при первой загрузке)
        if (musics == null)
        {
            musics = new Hashtable();
        }

        // Applied before the duplicate check, so a copy about to be destroyed also gets the shared
        // volume.
        audio.volume = _volume;

        // Добавляем к множеству источников повый источник (при первой загрузке)
        if (!musics.ContainsKey(this.name))
        {
            // The game object's name is the key, so two music objects with the same name can never
            // both be registered.
            musics.Add(this.name, this);
            // Загружаем на все последующие сцены
            DontDestroyOnLoad(this);
        }
        // Если источник уже существует, удаляем копию
        else
        {
            audio.Stop();
            // Destroying the whole object keeps the already registered instance as the only player
            // for this name.
            Destroy(this.gameObject);
        }
    }

    // Запуск воспроизведения
    public void play()
    {
        audio.Play();
    }

    // Остановка воспроизведения
    static public void stop(string name)
    {
        // Compares against the game object's name, stops only the first match and returns. The
        // table exists only after some instance has run Awake.
        foreach (MMusic o in musics.Values)
        {
            // Имя у источника и имя у компонента по умолчанью разные
            if (o.gameObject.name == name)
            {
                o.GetComponent<AudioSource>().Stop();
                return;
            }
        }
    }

    // Остановка всех источников
    public static void stopAll()
    {
        foreach (MMusic o in musics.Values)
        {
            o.GetComponent<AudioSource>().Stop();
        }
    }

    // Установить новый звук источникам музыки
    public static void SetAudio(AudioClip clip, bool WithChange)
    {
        foreach (MMusic o in musics.Values)
        {
            AudioSource audio = o.GetComponent<AudioSource>();
            // Without fading, the clip is swapped and restarted at once at the current volume.
            if (!WithChange)
            {
                // Жёсткий вариант - без плавой смены

                audio.Stop();

                audio.clip = clip;

                audio.Play();
            }
            else
            {
                // С фэйдингом при смене  
                o.StopChange();
                // Stopping all coroutines first lets a new change interrupt a fade already
                // running, which then restarts from the current volume.
                o.StartChang(clip, audio);
            }
        }
    }

    // Начать смену клипа
    public void StartChang(AudioClip clip, AudioSource source)
    {
        StartCoroutine(ChangingClip(clip, source));
    }

    // Принудительно оставить смену клипов
    public void StopChange()
    {
        StopAllCoroutines();
    }

    // Корутина - смена клипов с затухнаием
    public IEnumerator ChangingClip(AudioClip clip, AudioSource source)
    {
        // False while fading out; true once the new clip is playing and fading in.
        bool metka = false;

        while (true)
        {
            // выбираем режим убавления или повышения громкости
            if (!metka)
            {
                // Убавляем громкость источника
                source.volume = Mathf.Lerp(source.volume, 0, Time.smoothDeltaTime * 2f); ;

                // The fade-out ends below 0.05 because repeated lerping approaches 0 but does not
                // reach it.
                if (Mathf.Abs(source.volume) < 0.05f)
                {
                    metka = true;
                    // Как только громкость стала близка к 0, включаем новый трек
                    source.Stop();
                    source.clip = clip;
                    source.Play();
                }
            }
            else
            {
                // Повышаем громкость
                source.volume = Mathf.Lerp(source.volume, StaticData.Music, Time.smoothDeltaTime);
                // Как только громкость стала близка к настроеной, прерываем корутину
                if (Mathf.Abs(source.volume - StaticData.Music) < 0.05f)
                {
                    // Snapping to the exact target removes the last gap that lerping leaves.
                    source.volume = StaticData.Music;
                    break;
                }
            }
            // Runs one step per physics step, so the fade speed follows the fixed update rate.
            yield return new WaitForFixedUpdate();
        }
    }
}
