/*
 * Turns game events into translated news lines and feeds them one at a time to an on-screen news
 * text. Init picks the active NewsText, subscribes handlers to the game's events, wires this
 * controller's own events to that text and loads a list of random lines. Each handler passes a
 * translation key, and sometimes a country, to addNewsInQueue. addNewsInQueue fills in
 * placeholders and either starts the line at once or queues it. When the text reports the end of a
 * run, StringEndRun starts the next queued line or adds a random one, so the ticker keeps getting
 * input. Init must run before any event fires, because the handlers use gameController and
 * activeNewsText.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

public class NewsController : MonoBehaviour {

    /// <summary>
    /// Raised with a finished news string. Init subscribes activeNewsText.StartRun, so raising it
    /// starts that text running.
    /// </summary>
    public event StringEvent StartRuningNews;
    public event BoolEvent ChangedTimeScaleEvent;

    /// <summary>
    /// Holds finished strings waiting their turn while the text is busy or earlier news is still
    /// queued. Init replaces it with a queue of initial capacity 5, which grows as needed.
    /// </summary>
    private Queue<string> QueueNews = new Queue<string>();
    public List<NewsText> newsTexts;
    /// <summary>
    /// Filled by InitRandomNews. Each entry goes through addNewsInQueue, so it is passed to
    /// Translator.Trans and placeholder replacement like the event keys.
    /// </summary>
    private List<string> RandomNews;
    public GameController gameController;
    private bool pause;
    public NewsText activeNewsText;
    /// <summary>
    /// Starts as the default DateTime, so the first NewDay call with a real game date sees a
    /// different day and updates it.
    /// </summary>
    public DateTime nowDate = new DateTime();

    public void Init (GameController gc) {
        gameController = gc;

        // If several texts are active, the last one in the list wins. If none is active,
        // activeNewsText keeps its Inspector value.
        foreach (NewsText st in newsTexts) {
            if (st.gameObject.activeInHierarchy){
                activeNewsText = st;
            }
        }

        // Подписывание на эвенты

        gameController.eventsInGame.InfectedNewCountryEvent += WasInfectedCountry;
        gameController.eventsInGame.CloseAllRegionEvent += WasCloseAllRegionCountry;
        gameController.eventsInGame.FirstDeathEvent += WasFirstDeath;
        gameController.eventsInGame.More100InfectedEvent += WasMore100Infected;
        gameController.eventsInGame.More1000InfectedEvent += WasMore1000Infected;
        gameController.eventsInGame.LittleUnrestEvent += WasLittleUnrest;
        gameController.eventsInGame.MediumUnrestEvent += WasMediumUnrest;
        gameController.eventsInGame.EndCureEvent += WasEndCureInCountry;
        gameController.eventsInGame.HardUnrestEvent += WasHardUnrest;
        gameController.eventsInGame.CrachBanksEvent += WasCrachBanks;
        gameController.eventsInGame.LotDeadEvent += WasLotDead;
        gameController.eventsInGame.LotInfectedCountryEvent += WasLotInfectedCountry;
        gameController.eventsInGame.NobodyHealthyEvent += WasNobodyHealthy;
        gameController.eventsInGame.VirusWillKillAllEvent += WasVirusWillKillAll;
        gameController.eventsInGame.VirusStartKillEvent += WasVirusStartKill;
        gameController.eventsInGame.VirusVeryStrongEvent += WasVirusVeryStrong;
        gameController.eventsInGame.MillionDeadEvent += WasMillionDead;
        gameController.eventsInGame.Million2DeadEvent += WasMillion2Dead;
        gameController.eventsInGame.Million3DeadEvent += WasMillion3Dead;
        gameController.eventsInGame.BillionDeadEvent += WasBillionDead;
        gameController.eventsInGame.FireDeadEvent += WasFireDead;
        gameController.eventsInGame.StartProgressCureEvent += WasStartProgressCure;
        gameController.eventsInGame.ProgressCure90Event += WasProgressCure90;
        gameController.eventsInGame.ProgressCure50Event += WasProgressCure50;
        
        // When a run ends, the text calls StringEndRun, which pulls the next line. Together with
        // StartRuningNews this forms the request–finish loop.
        activeNewsText.EndRunEvent += StringEndRun;
        StartRuningNews += activeNewsText.StartRun;
        ChangedTimeScaleEvent += activeNewsText.TimeScaleChangedHandler;

        QueueNews = new Queue<string>(5);

        InitRandomNews();
    }

    private void InitRandomNews() {

        RandomNews = new List<string>();

        // Requires a TextAsset at Resources/Data/RandomNews.
        TextAsset txt = Resources.Load<TextAsset>("Data/RandomNews");

        // Windows line breaks become '+' and the text is then split on '+', so a '+' inside a line
        // also splits it. A file with only "\n" line endings yields a single entry.
        string[] txtLines = txt.text.Replace("\r\n", "+").Split('+');

        RandomNews.AddRange(txtLines);
    }

    /// <summary>
    /// Passes the pause flag on to the news text through ChangedTimeScaleEvent.
    /// </summary>
    public void TimeScaleChangedHandler(bool value) {
        pause = value;
        if(ChangedTimeScaleEvent != null) {
            ChangedTimeScaleEvent.Invoke(value);
        }
    }

    public void NewDay() {
        // Comparing short date strings ignores the time of day, so repeated calls within one game
        // day do nothing. Both sides use the same format, so they match for the same calendar
        // date.
        if(string.Compare(nowDate.ToShortDateString(), StaticData.NowDate.ToShortDateString()) != 0) {
            nowDate = StaticData.NowDate;
            // Holiday news is queued only once per date change, on 31 December or 23 November.
            if(nowDate.Day == 31 && nowDate.Month == 12) {
                TodayNewYear();
            }
            else if(nowDate.Day == 23 && nowDate.Month == 11) {
                TodayBlackFriday();
            }
        }
    }

    /// <summary>
    /// Resolves one placeholder token, and returns an empty string for any other token.
    /// "&lt;plag&gt;" uses Random.Range(0, 4) on ints, giving 0 to 3, so the key is one of Plag0 to
    /// Plag3.
    /// </summary>
    public string GetParseValue(string parse) {
        string result = string.Empty;
        switch(parse) {
            case "<country>": result = Translator.Trans( gameController.GetRandomCountry()); break;
            case "<virus>": result = StaticData.NowVirus.NameVirus; break;
            case "<plag>": result = Translator.Trans("Plag" + UnityEngine.Random.Range(0, 4)); break;
        }
        return result;
    }


    #region Событийные Новости

    public void TodayNewYear() {        
        addNewsInQueue("GeneralNews6");
    }
    public void TodayBlackFriday() {
        addNewsInQueue("GeneralNews12");
    }
    /// <summary>
    /// This handler and WasCloseAllRegionCountry stay subscribed, so they add news every time their
    /// event fires.
    /// </summary>
    public void WasInfectedCountry(string country) {
        addNewsInQueue("VirusNews0", country);
    }
    public void WasCloseAllRegionCountry(string country) {
        addNewsInQueue("UnresNews6", country);
    }
    public void WasFirstDeath(string country) {
        // Unsubscribing first makes this a one-time headline. The other handlers that remove
        // themselves behave the same way.
        gameController.eventsInGame.FirstDeathEvent-=WasFirstDeath;
        addNewsInQueue("DeathNews0", country);
    }
    public void WasMore100Infected(string country) {
        gameController.eventsInGame.More100InfectedEvent -= WasMore100Infected;
        addNewsInQueue("VirusNews5", country);
    }
    public void WasMore1000Infected(string country) {
        gameController.eventsInGame.More1000InfectedEvent -= WasMore1000Infected;
        addNewsInQueue("VirusNews6", country);
    }
    public void WasLittleUnrest(string country) {
        gameController.eventsInGame.LittleUnrestEvent -= WasLittleUnrest;
        // Integer Random.Range(0, 2) returns 0 or 1, so each of the two headlines is picked about
        // half the time.
        switch(UnityEngine.Random.Range(0, 2)) {
            case 0: addNewsInQueue("UnresNews1", country); break;
            case 1: addNewsInQueue("UnresNews3", country); break;
        }
    }
    public void WasMediumUnrest(string country) {
        gameController.eventsInGame.MediumUnrestEvent -= WasMediumUnrest;
        switch(UnityEngine.Random.Range(0, 2)) {
            case 0: addNewsInQueue("UnresNews4", country); break;
            case 1: addNewsInQueue("UnresNews2", country); break;
        }
    }
    public void WasEndCureInCountry(string country) {
        gameController.eventsInGame.EndCureEvent -= WasEndCureInCountry;
        addNewsInQueue("UnresNews7", country);
    }
    public void WasHardUnrest(string country) {
        gameController.eventsInGame.HardUnrestEvent -= WasHardUnrest;
        switch(UnityEngine.Random.Range(0, 2)) {
            case 0: addNewsInQueue("UnresNews0", country); break;
            case 1: addNewsInQueue("UnresNews5", country); break;
        }
    }
    public void WasCrachBanks() {
        gameController.eventsInGame.CrachBanksEvent -= WasCrachBanks;
        addNewsInQueue("UnresNews8");
    }
    public void WasLotDead() {

        gameController.eventsInGame.LotDeadEvent -= WasLotDead;
        addNewsInQueue("UnresNews9");
    }
    public void WasLotInfectedCountry() {
        gameController.eventsInGame.LotInfectedCountryEvent -= WasLotInfectedCountry;
        addNewsInQueue("VirusNews6");
    }
    public void WasNobodyHealthy() {
        gameController.eventsInGame.NobodyHealthyEvent -= WasNobodyHealthy;
        addNewsInQueue("VirusNews7");
    }
    public void WasVirusWillKillAll() {
        gameController.eventsInGame.VirusWillKillAllEvent -= WasVirusWillKillAll;
        addNewsInQueue("VirusNews8");
    }
    public void WasVirusStartKill() {
        gameController.eventsInGame.VirusStartKillEvent -= WasVirusStartKill;
        addNewsInQueue("DeathNews1");
    }
    public void WasVirusVeryStrong() {
        gameController.eventsInGame.VirusVeryStrongEvent -= WasVirusVeryStrong;
        addNewsInQueue("DeathNews2");
    }
    public void WasMillionDead() {
        gameController.eventsInGame.MillionDeadEvent -= WasMillionDead;
        addNewsInQueue("DeathNews3");
    }
    public void WasMillion2Dead() {
        gameController.eventsInGame.Million2DeadEvent -= WasMillion2Dead;
        addNewsInQueue("DeathNews4");
    }
    public void WasMillion3Dead() {
        gameController.eventsInGame.Million3DeadEvent -= WasMillion3Dead;
        addNewsInQueue("DeathNews5");
    }
    public void WasBillionDead() {
        gameController.eventsInGame.BillionDeadEvent -= WasBillionDead;
        addNewsInQueue("DeathNews6");
    }
    public void WasFireDead() {
        gameController.eventsInGame.FireDeadEvent -= WasFireDead;
        addNewsInQueue("DeathNews7");
    }
    public void WasStartProgressCure() {
        gameController.eventsInGame.StartProgressCureEvent -= WasStartProgressCure;
        addNewsInQueue("DrugNews0");
    }
    public void WasProgressCure90() {
        gameController.eventsInGame.ProgressCure90Event -= WasProgressCure90;
        addNewsInQueue("DrugNews3");
    }
    public void WasProgressCure50() {
        gameController.eventsInGame.ProgressCure50Event -= WasProgressCure50;
        addNewsInQueue("DrugNews4");
    }
    #endregion

    // Добавляем новость в очередь или запускаем её сразу
    private void addNewsInQueue( string text ) {
        addNewsInQueue(text, string.Empty);
    }
    // Добавляем новость в очередь или запускаем её сразу
    private void addNewsInQueue( string text, string country ) {
        // The translated text is split on spaces and each word gets its tokens replaced, so a
        // token must sit inside one word. For example, "<virus> reaches <country>" with country ""
        // becomes the virus name, "reaches" and a random translated country name.
        string textNews = Translator.Trans(text);
        string[] parses = textNews.Split(' ');
        for (int i = 0; i < parses.Length; i++) {
            // An explicit country is translated. Otherwise GetParseValue is called for every word,
            // so a text with two "<country>" words, or two "<plag>" words, can get two different
            // random values.
            parses[i] = parses[i].Replace("<country>", country != string.Empty ? Translator.Trans( country ): GetParseValue("<country>") );
            parses[i] = parses[i].Replace("<virus>", GetParseValue("<virus>") );
            parses[i] = parses[i].Replace("<plag>", GetParseValue("<plag>") );
        }
        string result = string.Join(" ", parses);
        // Starts immediately only when nothing is waiting, a listener exists and the text is idle.
        // Otherwise the line goes to the back of the queue, so new news never jumps ahead of
        // queued news.
        if(QueueNews.Count == 0 && StartRuningNews != null && !activeNewsText.Busy) {
            StartRuningNews(result);
        }
        else {
            QueueNews.Enqueue(result);
        }
    }

    public void StringEndRun() {
        // If items are queued but the text is still busy, control falls to the else branch. That
        // branch adds a random line, and since the queue is not empty, the line is queued behind
        // the others.
        if(QueueNews.Count > 0 && !activeNewsText.Busy) {
            if(StartRuningNews != null)
                StartRuningNews(QueueNews.Dequeue());
        }
        else {
            // Integer Random.Range excludes the upper bound, so any index from 0 to Count-1 can be
            // picked.
            addNewsInQueue(RandomNews[UnityEngine.Random.Range(0,RandomNews.Count)]);            
        }
    }

}
