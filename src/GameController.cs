/*
 * Coordinates one session of the outbreak game in Unity: it wires sub-controllers and country
 * events together, chooses how play begins, runs the day loop and the resource drips, checks for
 * the end of the game, and saves or loads the world as a string. The intended call order is Awake,
 * then Init, then SetCountryList, then LoadGame when resuming, then StartFunctionaling. Play
 * itself runs in coroutines started by StartAllGameProcess, and all of them share the pause flag.
 * Most shared values (date, population counts, DNA, money, status) live in StaticData. Changes are
 * broadcast through RefreshAllEvent, TimeScaleChanged and GameStatusChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Этот класс описывает логику очень многих функциональных моментов игры.
/// </summary>
public class GameController : MonoBehaviour
{
    /// <summary>
    /// The five controller references must be assigned before Awake runs, because Awake subscribes
    /// their handlers straight away.
    /// </summary>
    public AirportsController airportsController;       //Контроллер аэропортов
    public ShipPortsController shipPortsController;     //Контроллер кораблей
    public PopupController popupController;             //Контроллер всплывающих панелей
    public NewsController newsController;               //Контроллер новинок
    public AIController aiController;                   //Контроллер ИИ

    /// <summary>
    /// These three shader components are fetched from Camera.main in Awake. Day, Noise, Days,
    /// Healing and StartDemoScene change their values to show how far the world has fallen.
    /// </summary>
    private CC_AnalogTV analogCamera;                   //Этот скрипты реализуют шейдинг камеры
    private CC_HueSaturationValue darkCamera;
    private CC_Grayscale grayCamera;

    /// <summary>
    /// Raised with the current pause flag by PauseGame and ResumeGame. Awake subscribes all five
    /// sub-controllers to it.
    /// </summary>
    public event BoolEvent TimeScaleChanged;            //Событие, тормозит игру
    public event StringEvent IWantPlaySound;            //Событие, которое проигрывает звуки
    public event EmptyEvent RefreshAllEvent;            //Событие, которое обновляет значения внутри префабов
    public event EnumEvent GameStatusChanged;           //Событие, которое описывает смену статуса игры
    public event IntEvent CoinsChangedEvent;            //Событие, которое меняет количество вирус-долларов

    public event EmptyEvent StartDemoSceneEvent;        //Событие, которое запускает демо сцен
    public event EmptyEvent NewGameStarted;             //Событие, если игра начинается впервые
    public event IntEvent WinEvent;                     //Событие победы
    public event IntEvent LoseEvent;                    //Событие поражения
    public event EmptyEvent GamePlayStartedEvent;       //Событие, когда всё готово

    /// <summary>
    /// Country lookup by GameObject name. It is built together with NameCountries, so both hold the
    /// same names and the same count.
    /// </summary>
    private Dictionary<string, CountryMap> cmDictionary;        //Словарь стран
    private List<string> NameCountries;                 //Имя стран
    /// <summary>
    /// Country names appended in infection order by CountryInfected and LoadGame. It stays null
    /// until SetCountryList runs, so Update checks it for null.
    /// </summary>
    private List<string> InfectedCountries;             //Имя зараженных стран

    public GameLogicalEvents eventsInGame;              //Класс, который описывает игровые события

    /// <summary>
    /// Only called by SaveAndExit, and only when the game is not a virus game, so it has to be
    /// assigned for that case.
    /// </summary>
    public Func<string> GetSaveStringMailBox;           //Делегат, который содержит информацию о текущих письмах

    /// <summary>
    /// Has no backing field; every read goes straight to StaticData.NowVirus.
    /// </summary>
    public Virus Virus_player                           //Экземпляр классы, который содержит вирус-игрока    
    {
        get
        {
            return StaticData.NowVirus;
        }
    }

    /// <summary>
    /// Static, so the last pick is shared by every instance and kept as long as the static value
    /// lives, even across scene loads.
    /// </summary>
    private static string lastRandomCountry = string.Empty;     //Для рандомного генерации страны (её имя)

    /// <summary>
    /// Toggled by Autoplay and passed on to popupController.AutoClickStatusChange.
    /// </summary>
    bool isAutoplay;                                    //Флаг, который хранит случи лик включен авт.нажим
    /// <summary>
    /// True while the game waits for the player to pick a first country. ChangeNewCountryForInfect
    /// only reacts while it is set, and StartGame clears it.
    /// </summary>
    bool newGame;                                       //Флаг, который хранит случи лик создаётся новая игра
    /// <summary>
    /// Read by Day, GivingDNA, GivingMoney, PassiveMoney and Days. While it is true they yield
    /// frame by frame instead of advancing.
    /// </summary>
    bool pause;                                         //Флаг, который хранит случи лик игра на паузе
    /// <summary>
    /// Set only by a zero-speed ChangeSpeed call. While it is set, ResumeGame does nothing, so
    /// popups that resume the game cannot lift a pause the player chose.
    /// </summary>
    bool GlobalPause;                                   //Флаг, который хранит случи лик игра закрыта на все замки

    /// <summary>
    /// Mirrors StaticData.NowDna after GivingDNA adds directly, and mirrors nothing else.
    /// </summary>
    private int nowDNA;                                 //Текущее количество ДНК

    /// <summary>
    /// Mirrors StaticData.NowMoney after GivingMoney adds to it in a virus game.
    /// </summary>
    private int nowMoney;                               //Текущее количество валюты
    
    public Text LoadingText;                            //Текст, который отображает процесс загрузки
    
    public GameObject MainUI;                           //Главный интерфейс игры
    public GameObject LoadingImage;                     //Работает на этапе загрузки

    /// <summary>
    /// Counts entries, so a country added twice would count twice. Throws if SetCountryList has not
    /// yet created the list.
    /// </summary>
    public int GetInfectedCountries()
    {
        return InfectedCountries.Count;
    }

    /// <summary>
    /// Assigned at the end of Awake, so it is set only once this component has woken.
    /// </summary>
    public static GameController Instance;
    public Button DiseaseButton;
    public Button WorldButton;

	/// <summary>
	/// Greys out the disease and world buttons until at least one country is infected, and whitens
	/// them once one is. It checks every frame, so loading a game with infections turns them white
	/// on the next frame.
	/// </summary>
	void Update () {
        if (InfectedCountries != null && InfectedCountries.Count > 0)
        {
            DiseaseButton.image.color = Color.white;
            WorldButton.image.color = Color.white;
        }
        else
        {
            DiseaseButton.image.color = Color.gray;
            WorldButton.image.color = Color.gray;
        }
	}


    /// <summary>  
    /// Этот метод первый вызывается и связывает все объекты, события и делегаты.  
    /// </summary> 
    private void Awake()
    {
        // Camera.main must exist and carry all three shader components, or later calls such as Day
        // will fail on the null fields.
        analogCamera = Camera.main.GetComponent<CC_AnalogTV>();
        darkCamera = Camera.main.GetComponent<CC_HueSaturationValue>();
        grayCamera = Camera.main.GetComponent<CC_Grayscale>();

        // Relays popup sound requests to this controller's own subscribers, but only if one is
        // attached at the moment of the call.
        popupController.IWantPlaySound += (x) =>
        {
            if (IWantPlaySound != null)
                IWantPlaySound(x);
        };

        popupController.CoinsChangedEvent += CoinsChangedEventHandler;

        pause = false;

        // Sub-controllers react to pause and resume through this event, so a controller left out
        // here would keep running while the game is paused.
        this.TimeScaleChanged += airportsController.TimeScaleChangedHandler;
        this.TimeScaleChanged += shipPortsController.TimeScaleChangedHandler;
        this.TimeScaleChanged += popupController.TimeScaleChangedHandler;
        this.TimeScaleChanged += newsController.TimeScaleChangedHandler;
        this.TimeScaleChanged += aiController.TimeScaleChangedHandler;

        this.GameStatusChanged += airportsController.StatusGameChangedHandler;
        this.GameStatusChanged += shipPortsController.StatusGameChangedHandler;
        this.GameStatusChanged += popupController.StatusGameChangedHandler;

        this.RefreshAllEvent += newsController.NewDay;

        Instance = this;
    }

    /// <summary>
    /// Must run before SetCountryList, because that method calls eventsInGame.AddSubscription for
    /// each country. aiController.StartAntidoteAI is attached once here. ModificationBuyed and the
    /// loaded antidote branch of StartFunctionaling detach it later so the cure AI is not started
    /// again.
    /// </summary>
    public void Init()
    {
        eventsInGame = new GameLogicalEvents();
        aiController.Init();
        eventsInGame.StartProgressCureEvent += aiController.StartAntidoteAI;
    }

    /// <summary>  
    /// Этот метод функционально определяет, что именно должно происходить при входе игрока в игру: это уже существующая игра загрузили или только начинаем играть. 
    /// Также в этом методе выбирается, какой ИИ запускается, и учитываются данные определённого режима
    /// </summary> 
    public void StartFunctionaling()
    {
        // Ports start before the branches below, so they run in every branch, even those that wait
        // for the player to tap a first country. The later checks read InfectedCountries, which
        // SetCountryList creates and LoadGame fills.
        airportsController.StartGame();
        shipPortsController.StartGame();
        Virus_player.VirusChange();

        // The loaded-game branch clears StaticData.loadedGame so a later scene load does not
        // resume again, and marks the status as Start.
        if (StaticData.loadedGame)
        {
            CameraShaderEnabled();

            StaticData.loadedGame = false;
            StaticData.NowGameStatus = GameStatus.Start;

            // Not a virus game: if the virus already has modifications, the antidote AI is
            // detached from the cure event and the virus AI is started instead. Play resumes at
            // once in either case.
            if (!StaticData.isVirusGame)
            {
                if (Virus_player.GetNowCountModifi > 0)
                {
                    eventsInGame.StartProgressCureEvent -= aiController.StartAntidoteAI;
                    aiController.StartVirusAI();
                }
                StartAllGameProcess();
            }
            else
            {
                // PlayMode comes from PlayerPrefs and defaults to 0. Mode 0 with no infected
                // countries, or any mode other than 0, 2, 4 and 5, waits for the player to tap a
                // country. Mode 0 with infections, and modes 2, 4 and 5, start the antidote AI and
                // resume play at once.
                int playerMode = PlayerPrefsHelper.GetInt("PlayMode", 0);
                if (playerMode == 0)
                {
                    if (InfectedCountries.Count < 1)
                    {
                        newGame = true;
                        // StartGame removes itself from PlayTapedEvent when it runs, so this
                        // subscription lasts for one tap only.
                        popupController.PlayTapedEvent += StartGame;
                    }
                    else
                    {
                        aiController.StartAntidoteAI();
                        StartAllGameProcess();
                    }
                }
                else if (playerMode == 2 || playerMode == 4 || playerMode == 5)
                {
                    aiController.StartAntidoteAI();
                    StartAllGameProcess();
                }
                else
                {
                    newGame = true;
                    popupController.PlayTapedEvent += StartGame;
                }
            }
        }
        else if (StaticData.newGame)
        {
            // The date starts at today. The demo branch below moves it back 15 days, and Days(15)
            // adds those 15 days back, so play reaches today's date when the demo ends.
            StaticData.NowDate = DateTime.Now;
            newGame = true;
            if (StaticData.isVirusGame)
            {
                int playerMode = PlayerPrefsHelper.GetInt("PlayMode", 0);
                if (playerMode == 0) //Free mode
                {
                    Debug.LogError("-- Free mode");
                    popupController.PlayTapedEvent += StartGame;
                    if (NewGameStarted != null)
                        NewGameStarted();
                }
                else
                {
                    Debug.LogError("-- Another mode");
                    // Modes 2, 4 and 5 skip the country choice and infect the map's
                    // CountryForStart at once. Mode 0 and the other modes wait for a tap.
                    if (playerMode == 2 || playerMode == 4 || playerMode == 5)
                    {
                        aiController.StartAntidoteAI();
                        StartGame(MainController.Instance.mapCointroller.CountryForStart);
                    }
                    else
                        popupController.PlayTapedEvent += StartGame;
                }
            }
            else
            {
                // Not a virus game: a random country is infected and run for 15 fast days before
                // normal play, and the AI drives the virus side.
                StaticData.NowDate = StaticData.NowDate.AddDays(-15);
                StartDemoScene();
                aiController.NewGameAIVirus();
            }
            if (RefreshAllEvent != null)
                RefreshAllEvent();
        }


        // Raised after every branch, including the case where neither loadedGame nor newGame is
        // set and nothing else happens.
        if (GamePlayStartedEvent != null)
        {
            GamePlayStartedEvent();
        }
    }

    /// <summary>  
    /// Устанавливает список стран, подписывается на их события и создаёт список заражённых стран
    /// </summary> 
    public void SetCountryList(List<CountryMap> cmList)
    {
        cmDictionary = new Dictionary<string, CountryMap>();
        NameCountries = new List<string>();

        foreach (CountryMap country in cmList)
        {
            this.NameCountries.Add(country.name);
            cmDictionary.Add(country.name, country);
            country.AirStatusChangedEvent += AirportStatusChanged;
            country.ShipStatusChangedEvent += ShipportStatusChanged;

            StaticData.FullPopulation += country.FullPopulation;
            country.InfectEvent += CountryInfected;

            eventsInGame.AddSubscription(country);
        }

        InfectedCountries = new List<string>();
        StaticData.NowHealthy = StaticData.FullPopulation;
    }

    /// <summary>
    /// Does the same work as SetCountryList, one country per yield, and updates LoadingText with
    /// the share done. It does not create cmDictionary or NameCountries, so they must already
    /// exist. Example: after 50 of 200 countries the text reads "25 %". When it finishes it
    /// restores a time scale of 1, shows MainUI and hides the loading image.
    /// </summary>
    private IEnumerator StartSetCountryList(List<CountryMap> cmList)
    {
        Time.timeScale = 0.0000000001f;
        int countriesLength = cmList.Count;
        int i = 0;

        LoadingText.text = "0 %";

        foreach (CountryMap country in cmList)
        {
            this.NameCountries.Add(country.name);
            cmDictionary.Add(country.name, country);
            country.AirStatusChangedEvent += AirportStatusChanged;
            country.ShipStatusChangedEvent += ShipportStatusChanged;

            StaticData.FullPopulation += country.FullPopulation;
            country.InfectEvent += CountryInfected;

            eventsInGame.AddSubscription(country);

            yield return new WaitForSeconds(0.001f);

            i++;

            LoadingText.text = (1.0f * i / countriesLength * 100) + " %";
        }

        InfectedCountries = new List<string>();
        StaticData.NowHealthy = StaticData.FullPopulation;
        Time.timeScale = 1f;
        MainUI.SetActive(true);
        LoadingImage.SetActive(false);
    }

    /// <summary>  
    /// Собственно список текущих аэропортов
    /// </summary> 
    public void SetAirportsList(List<Airport> airports)
    {
        // Hands the list to airportsController without checking it.
        airportsController.setAirportsList(airports);
    }

    /// <summary>  
    /// Собственно список текущих кораблей
    /// </summary> 
    public void SetShipPortsList(List<ShipPort> shipPorts)
    {
        shipPortsController.setShipPortList(shipPorts);
    }

    /// <summary>  
    /// Отсюда начинается выбор страны для заражения в начале игры
    /// </summary> 
    public void ChangeNewCountryForInfect(CountryMap country)
    {
        if (country == null && newGame == true && StaticData.isVirusGame)
            popupController.HideAllPopups();
        else if(newGame == true && StaticData.isVirusGame)
            popupController.ShowPopupPlay(country);
    }

    /// <summary>
    /// A value of 0 means pause. It keeps the stored nowTimeScale as Time.timeScale, calls
    /// PauseGame and then sets GlobalPause. Any other value becomes the new scale. GlobalPause is
    /// cleared before ResumeGame is called, because ResumeGame does nothing while it is set.
    /// Example: ChangeSpeed(3) sets the scale to 3 and resumes.
    /// </summary>
    public void ChangeSpeed(int value)
    {
        Time.timeScale = value == 0 ? StaticData.nowTimeScale : value;
        StaticData.nowTimeScale = Time.timeScale;
        if (value == 0)
        {
            PauseGame();
            GlobalPause = true;
        }
        else
        {
            GlobalPause = false;
            ResumeGame();
            AudioListener.volume = 1f;
        }
    }

    public void Autoplay(Image img)
    {
        // Flips the flag. A grey image marks autoplay as on and a white image marks it as off.
        isAutoplay = isAutoplay == false;

        img.color = isAutoplay == true ? Color.gray : Color.white;
        popupController.AutoClickStatusChange(isAutoplay);

        // The tap sound goes through Sounder directly, but it only plays if something has
        // subscribed to IWantPlaySound.
        if (IWantPlaySound != null)
            Sounder.Instance.Play("tap", 1);
    }


    /// <summary>  
    /// В этом методе происходят функциональные связь между страной и когда она запирается
    /// </summary> 
    public void AirportStatusChanged(CountryMap country, bool status)
    {
        country.GetAirport.ChangeSprite(status);
        Airport air = country.GetAirport;
        ShipPort ship = country.GetShipPort;

        RegionStatus airStatus = air == null
                                        ? RegionStatus.NotAvaliable
                                        : air.GetStatus();
        RegionStatus shipStatus = ship == null
                                        ? RegionStatus.NotAvaliable
                                        : ship.GetStatus();

        if (airStatus == RegionStatus.Close && (shipStatus == RegionStatus.Close || shipStatus == RegionStatus.NotAvaliable))
        {
            eventsInGame.CloseAllRegion(country.name);
        }
    }

    public void ShipportStatusChanged(CountryMap country, bool status)
    {
        country.GetShipPort.ChangeSprite(status);
        Airport air = country.GetAirport;
        ShipPort ship = country.GetShipPort;

        RegionStatus airStatus = air == null
                                        ? RegionStatus.NotAvaliable
                                        : air.GetStatus();
        RegionStatus shipStatus = ship == null
                                        ? RegionStatus.NotAvaliable
                                        : ship.GetStatus();
        if (shipStatus == RegionStatus.Close && (airStatus == RegionStatus.Close || airStatus == RegionStatus.NotAvaliable))
        {
            eventsInGame.CloseAllRegion(country.name);
        }
    }

    /// <summary>
    /// In a virus game, buying a virus modification starts cure progress first. The antidote AI is
    /// then detached, so a later StartProgressCure no longer calls StartAntidoteAI through this
    /// subscription. After that the virus stats are recalculated, every view is refreshed, and the
    /// end of the game is checked.
    /// </summary>
    public void ModificationBuyed(Modification value)
    {
        if(value.isVirus && StaticData.isVirusGame)
        {
            eventsInGame.StartProgressCure();
            eventsInGame.StartProgressCureEvent -= aiController.StartAntidoteAI;
        }
        
        Virus_player.VirusChange();
        
        if(RefreshAllEvent != null)
            RefreshAllEvent();
        
        isEndGame();
    }

    /// <summary>  
    /// А здесь уже по большей части функциально описывается связь заболеваний со всевозможными закрытиями и порой показывается попап для ДНК
    /// </summary> 
    private void CountryInfected(GameObject obj)
    {
        // The name comes from the infected GameObject, so it has to match the dictionary key set
        // in SetCountryList.
        InfectedCountries.Add(obj.name);
        if (StaticData.isVirusGame)
        {
            // Random.Range with int bounds excludes the upper bound, so the reward is 3, 4 or 5
            // DNA. A virus game offers it through a popup, and any other game adds it at once.
            popupController.ShowPopup(StaticData.isVirusGame, PopupType.VPIN1, UnityEngine.Random.Range(3, 6), obj.GetComponent<CountryMap>());
        }
        else
        {
            StaticData.NowDna += UnityEngine.Random.Range(3, 6);
        }
            

        eventsInGame.InfectedNewCountry(obj.name);
        // LotInfectedCountry is raised on the second infection and on every infection after it,
        // not only once.
        if (InfectedCountries.Count > 1)
        {
            eventsInGame.LotInfectedCountry();
        }
    }

    /// <summary>  
    /// А этот метод уже работает по времени, который описан в DateTime
    /// </summary> 
    private IEnumerator Day()
    {
        bool noiseStarted = false;

        while(true)
        {
            if (!pause)
            {
                yield return new WaitForSeconds(1.5f);

                StaticData.NowDate = StaticData.NowDate.AddDays(1);

                foreach (KeyValuePair<string, CountryMap> cm in cmDictionary)
                {
                    cm.Value.CaclulateDamage(this);
                }

                // The ratio is worked out before the cast to float. Example: 50% dead gives a
                // noise intensity of 0.15 and a darkness value of -2.5.
                float perDead = (float)(StaticData.NowDead / StaticData.FullPopulation);

                analogCamera.noiseIntensity = perDead*0.3f;
                darkCamera.value = perDead * -5;

                // The local flag makes sure each Day run starts the Noise effect at most once, the
                // first day deaths pass 80%.
                if (perDead > 0.8f && noiseStarted == false)
                {
                    noiseStarted = true;
                    StartCoroutine(Noise());
                }


                if (RefreshAllEvent != null)
                    RefreshAllEvent();

                WhatHappend();
                isEndGame();
            }
            else
                yield return null;
        }
    }

    /// <summary>  
    /// В этом методе раз в несколько секунд выдаётся ДНК за заражённые страны
    /// </summary> 
    private IEnumerator GivingDNA()
    {
        while(true)
        {
            float rndTime = UnityEngine.Random.Range(4, 12);
            yield return new WaitForSeconds(rndTime);

            while (pause == true)
                yield return null;
            CountryMap rndCountry = GetRandomInfectedCountry();
            int rndDNA = UnityEngine.Random.Range(1, rndCountry != null && rndCountry.NowDead > 0 ? 4 : 3);

            if (StaticData.isVirusGame)
            {
                if (InfectedCountries.Count != 0 && rndCountry != null)
                {
                    PopupType type = rndDNA <= 2 ? PopupType.VPIN2 : PopupType.VPIN1;
                    popupController.ShowPopup(true, type, rndDNA, rndCountry);
                }
            }
            else
            {
                StaticData.NowDna += rndDNA;
                nowDNA = StaticData.NowDna;
            }
        }
    }

    /// <summary>  
    /// Абсоюлютно аналогичный метод для денег
    /// </summary> 
    private IEnumerator GivingMoney()
    {
        bool metka = false;

        while (true)
        {
            while (pause == true)
                yield return null;

            metka = false;

            while (!metka)
            {
                CountryMap rndCountry = GetRandomInfectedCountry();

                if(rndCountry != null && UnityEngine.Random.Range(0f,1f) < 0.01f && rndCountry.GetNeighbour.Count > 0)
                {
                    rndCountry = cmDictionary[rndCountry.GetNeighbour[UnityEngine.Random.Range(0, rndCountry.GetNeighbour.Count)]];
                }


                int Cost = rndCountry != null ? rndCountry.HowMuchICanGiveMoney() : 0;

                if(Cost > 0)
                {
                    if (!StaticData.isVirusGame)
                    {
                        if (InfectedCountries.Count != 0)
                        {
                            // The popup type comes from the cost: a cost of 1 gives enum value 2,
                            // 2 gives 1 and 3 gives 0. A cost above 3 would give a negative value.
                            popupController.ShowPopup(false, (PopupType)(4 - Cost - 1), Cost, rndCountry);
                        }
                    }
                    else
                    {
                        // In a virus game the money is taken from the country and added directly,
                        // with no popup.
                        rndCountry.TakeMyMoney(Cost);
                        StaticData.NowMoney += Cost;
                        nowMoney = StaticData.NowMoney;
                    }

                    metka = true;
                }
                else
                {
                    yield return new WaitForFixedUpdate();
                }
                
            }
            yield return new WaitForSeconds(UnityEngine.Random.Range(4, 12));
        }
    }

    /// <summary>  Пассивная выдача денег по уровню улучшения
    /// </summary> 
    private IEnumerator PassiveMoney()
    {
        while(true)
        {
            if (!pause)
            {
                int cost = StaticData.AntidotProgress[20];
                StaticData.NowMoney += cost;
                if (CoinsChangedEvent != null)
                    CoinsChangedEvent(cost);
                if (RefreshAllEvent != null)
                    RefreshAllEvent();

                yield return new WaitForSeconds(UnityEngine.Random.Range(6, 12));
            }
            else
            {
                yield return new WaitForFixedUpdate();
            }
        }
    }

    /// <summary>  Обработчик изменения количества монет
    /// </summary> 
    public void CoinsChangedEventHandler(int cost)
    {
        if (CoinsChangedEvent != null)
            CoinsChangedEvent(cost);

        if (RefreshAllEvent != null)
            RefreshAllEvent();
    }

    /// <summary>  Метод описывает ОСНОВНУЮ функциональную особенность игры. Тут описана большая часть логики. 
    /// </summary> 
    public void WhatHappend()
    {
        float ResultDead = (float)(StaticData.NowDead / StaticData.FullPopulation);
        float ResultInfect = (float)(StaticData.NowInfected / StaticData.FullPopulation);

        if (StaticData.NowDead > 1000000000) 
        {
            eventsInGame.BillionDead();
        }
        if (ResultDead > 0.1f) 
        {
            eventsInGame.MillionDead();
        }
        if (ResultDead > 0.2f) 
        {
            eventsInGame.Million2Dead();
        }
        if (ResultDead > 0.3f) 
        {
            eventsInGame.Million3Dead();
        }
        if (ResultDead > 0.4f) 
        {
            eventsInGame.FireDead();
        }
        if (ResultDead > 0.5f) 
        {
            eventsInGame.VirusVeryStrong();
        }
        if (ResultDead > 0.6f) 
        {
            eventsInGame.VirusStartKill();
        }
        if (ResultDead > 0.7f) 
        {
            eventsInGame.CrachBanks();
        }
        if (ResultDead > 0.8f)
        {
            eventsInGame.LotDead();
        }
        if (ResultDead > 0.9f)
        {
            eventsInGame.VirusWillKillAll();
        }
        // Exact equality, so this fires only when the two float shares add up to exactly 1.
        if (ResultDead + ResultInfect == 1f)
        {
            eventsInGame.NobodyHealthy();
        }


        // Cure progress comes from the virus: ProgressCure50 is raised above 50% and
        // ProgressCure90 above 90%, both every time this runs.
        float per = StaticData.NowVirus.GetPerNowCurrentModifi();
        if(per > 0.5f)
        {
            eventsInGame.ProgressCure50();
        }
        if(per > 0.9f)
        {
            eventsInGame.ProgressCure90();
        }
    }

    /// <summary>  Перезапуск игры
    /// </summary> 
    public void Restart()
    {
        StopGameVirus();
        StaticData.SetClearGame();
        StaticData.newGame = true;
        CustomLevelLoader.LoadLevel("game");
    }

    /// <summary>  Подготовка к загрузке сохранённой игры
    /// </summary> 
    public void Load()
    {
        StopGameVirus();
        StaticData.loadedGame = true;
    }

    /// <summary>  Сохранение игры и выход в меню
    /// </summary> 
    public void SaveAndExit()
    {
        SavesController.current.SetSaveGameString(SaveGame());
        if (!StaticData.isVirusGame)
        {
            SavesController.current.SetMailBoxString(GetSaveStringMailBox());
        }
        StopGameVirus();
        CustomLevelLoader.LoadLevel("menu");
    }

    /// <summary>  Этот метод работает внутри PopupController и функционально сочитает шмил выбора и заражения, и показывает само заражения
    /// </summary> 
    /// <param name="country">  Передаётся страна, которую хотят заразить
    /// </param> 
    public void StartGame(CountryMap country)
    {
        StaticData.NowGameStatus = GameStatus.Start;
        popupController.PlayTapedEvent -= StartGame;
        newGame = false;
        if (country != null)
            country.InfectCountry();

        StartAllGameProcess();

        if (GameStatusChanged != null)
            GameStatusChanged(GameStatus.Start);
    }

    /// <summary>  Этот метод стартует глобальные процессы в игре, в том числе и через метод StartCoroutine всех классов
    /// </summary> 
    public void StartAllGameProcess()
    {
        newsController.Init(this);
        StartCoroutine(Day());
        StartCoroutine(GivingDNA());
        StartCoroutine(GivingMoney());
        StartCoroutine(PassiveMoney());
    }

    /// <summary>
    /// Always pauses, even under GlobalPause, and tells all sub-controllers.
    /// </summary>
    public void PauseGame()
    {
        pause = true;
        if (TimeScaleChanged != null)
            TimeScaleChanged(pause);
    }

    public void ResumeGame()
    {
        if (!GlobalPause)
        {
            pause = false;
            if (TimeScaleChanged != null)
                TimeScaleChanged(pause);
        }
    }

    /// <summary>  Остановка игры
    /// </summary> 
    public void StopGameVirus()
    {
        // Stops only coroutines on this component, not those of the sub-controllers. It sets the
        // status to Stop and broadcasts that.
        StopAllCoroutines();
        StaticData.NowGameStatus = GameStatus.Stop;
        if (GameStatusChanged != null)
            GameStatusChanged(GameStatus.Stop);
    }
    /// <summary>
    /// Replaces the running loops with Healing, so days keep passing after the game is over.
    /// </summary>
    public void StopGameAntidote()
    {
        StopAllCoroutines();
        StartCoroutine(Healing());
    }
    /// <summary>
    /// AddHandler receives StopGameVirus to attach wherever the caller wants. In a non-virus game
    /// it also sets speed 1, which clears GlobalPause and resumes, then stops and hides all popups
    /// and switches to the healing loop.
    /// </summary>
    public void GameOverHandler(bool isVirus, bool isWin, Action<EmptyEvent> AddHandler)
    {
        if (isVirus)
        {
            AddHandler(StopGameVirus);
        }
        else
        {
            ChangeSpeed(1);
            AddHandler(StopGameVirus);
            this.popupController.StopAllCoroutines();
            this.popupController.HideAllPopups();
            StopGameAntidote();
        }
    }

    /// <summary>  Метод используется для окончания игры и проверяет процент и количество заражённых и зараз наличие 
    /// </summary> 
    public void isEndGame()
    {
        if (StaticData.NowGameStatus == GameStatus.Start)
        {
            if (StaticData.NowVirus.GetPerNowCurrentModifi() == 1)
            {
                print("--1: Virus LOSE!!!");
                if (StaticData.isVirusGame)
                {
                    if (LoseEvent != null)
                        LoseEvent(0);
                }
                else if (!StaticData.isVirusGame)
                {
                    if (WinEvent != null)
                        WinEvent(0);
                }
                GC.Collect();
            }
            else if (StaticData.NowInfected <= (decimal)1.0 && StaticData.NowDead + (decimal)0.5 >= StaticData.FullPopulation)
            {
                print("--2: Virus WIN!!!");
                if (!StaticData.isVirusGame)
                {
                    if (LoseEvent != null)
                        LoseEvent(1);
                }
                else if (StaticData.isVirusGame)
                {
                    if (WinEvent != null)
                        WinEvent(1);
                }
                GC.Collect();
            }
            else if (StaticData.NowInfected <= (decimal)0.1 && StaticData.NowHealthy >= 1 && StaticData.NowDead >= 1)
            {
                print("--3: Virus LOSE!!!");
                // In the third outcome, NowDead is lowered to NowInfected whenever the infected
                // count is smaller.
                if (StaticData.NowInfected < StaticData.NowDead)
                {
                    StaticData.NowDead = StaticData.NowInfected;
                }
                if (StaticData.isVirusGame)
                {
                    if (LoseEvent != null)
                        LoseEvent(2);
                }
                else if (!StaticData.isVirusGame)
                {
                    if (WinEvent != null)
                        WinEvent(2);
                }
                GC.Collect();
            }
        }
    }
    /// <summary>
    /// ContextMenu lets these be run from the component's menu in the Unity editor. p0, p1 and p2
    /// raise the same events and codes as the three isEndGame outcomes, with no status or state
    /// check.
    /// </summary>
    [ContextMenu("p0")]
    public void p0()
    {
        if (StaticData.isVirusGame)
        {
            if (LoseEvent != null)
                LoseEvent(0);
        }
        else if (!StaticData.isVirusGame)
        {
            if (WinEvent != null)
                WinEvent(0);
        }
    }
    [ContextMenu("p1")]
    public void p1()
    {
        if (!StaticData.isVirusGame)
        {
            if (LoseEvent != null)
                LoseEvent(1);
        }
        else if (StaticData.isVirusGame)
        {
            if (WinEvent != null)
                WinEvent(1);
        }
    }

    [ContextMenu("p2")]
    public void p2()
    {
        if (StaticData.isVirusGame)
        {
            if (LoseEvent != null)
                LoseEvent(2);
        }
        else if (!StaticData.isVirusGame)
        {
            if (WinEvent != null)
                WinEvent(2);
        }
    }

    /// <summary>
    /// Offers 500 to 999 through a VPIN3 popup for a random infected country, and does nothing if
    /// none is infected.
    /// </summary>
    [ContextMenu("GiveMoney")]
    public void GiveMoney()
    {
        if (InfectedCountries.Count != 0)
        {
            CountryMap rndCountry = GetRandomInfectedCountry();
            if (rndCountry != null)
                popupController.ShowPopup(StaticData.isVirusGame, PopupType.VPIN3, UnityEngine.Random.Range(500, 1000), rndCountry);
        }
    }

    /// <summary>  В любом менеджере игры очень нужны геттеры
    /// </summary> 
    public CountryMap GetCountry(string name)
    {
        // Throws KeyNotFoundException for an unknown name.
        return cmDictionary[name];
    }
    /// <summary>
    /// Returns null when the dictionary has not been built or no country is infected, so callers
    /// must check for null.
    /// </summary>
    public CountryMap GetRandomInfectedCountry()
    {
        if (cmDictionary != null && InfectedCountries.Count > 0)
        {
            string name = InfectedCountries[UnityEngine.Random.Range(0, InfectedCountries.Count)];

            return cmDictionary[name];
        }

        return null;
    }

    /// <summary>
    /// Keeps drawing random names until one differs from the previous result, so two calls in a row
    /// never return the same country. The index range uses cmDictionary.Count, which equals the
    /// length of NameCountries.
    /// </summary>
    public string GetRandomCountry()
    {
        string countryName;

        while(true)
        {
            countryName = NameCountries[UnityEngine.Random.Range(0, cmDictionary.Count)];
            if(lastRandomCountry != countryName)
            {
                lastRandomCountry = countryName;
                break;
            }
        }

        return countryName;
    }

    /// <summary>  Эффект помех камеры
    /// </summary> 
    private IEnumerator Noise()
    {
        while(true)
        {
            float need = UnityEngine.Random.Range(0f, 1.5f);
            analogCamera.scanlinesCount = UnityEngine.Random.Range(400, 600);
            analogCamera.scanlinesOffset = 0f;

            // An int Range of -1 to 1 gives -1 or 0, and Mathf.Sign(0) is 1, so the drift
            // direction is -1 or +1.
            float sign = Mathf.Sign(UnityEngine.Random.Range(-1, 1));

            bool show = true;

            while(true)
            {
                if(show)
                {
                    analogCamera.scanlinesIntensity = Mathf.Lerp(analogCamera.scanlinesIntensity, need, (Time.deltaTime / StaticData.nowTimeScale) * 6f);
                    if(analogCamera.scanlinesIntensity >= need-0.3f)
                    {
                        analogCamera.scanlinesIntensity = need;
                        show = false;
                    }
                }

                if(!show)
                {
                    analogCamera.scanlinesIntensity = Mathf.Lerp(analogCamera.scanlinesIntensity, 0f, (Time.deltaTime / StaticData.nowTimeScale) * 3f);
                    if (analogCamera.scanlinesIntensity <= 0.1)
                    {
                        analogCamera.scanlinesIntensity = 0;
                        break;
                    }
                }

                analogCamera.scanlinesOffset += (Time.deltaTime / StaticData.nowTimeScale) * sign * 10;
                yield return new WaitForFixedUpdate();
            }

            yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 6f));
        }
    }

    /// <summary>  Демо-сцена: заражение случайной страны в начале игры за антидот
    /// </summary> 
    private void StartDemoScene()
    {
        StaticData.NowGameStatus = GameStatus.Start;
        if (StartDemoSceneEvent != null)
            StartDemoSceneEvent();


        grayCamera.amount = 0.64f;
        analogCamera.noiseIntensity = 0.4f;

        Time.timeScale = 10;
        StaticData.nowTimeScale = Time.timeScale;
        CountryMap randCountry = cmDictionary[GetRandomCountry()];
        randCountry.InfectCountry();
        randCountry.StartSelect();
        StartCoroutine(Days(15));
    }

    /// <summary>  Функция изменяет статс страны по времени
    /// </summary> 
    private IEnumerator Days(int count)
    {
        while(true)
        {
            if (!pause)
            {
                Time.timeScale = Mathf.Lerp(Time.timeScale, 1, 0.0033333333f);
                StaticData.nowTimeScale = Time.timeScale;
                grayCamera.amount = Mathf.Lerp(grayCamera.amount, 0, 0.64f / count);
                analogCamera.noiseIntensity = Mathf.Lerp(analogCamera.noiseIntensity, 0, 0.4f / count);
                yield return new WaitForSeconds(1.5f);

                StaticData.NowDate = StaticData.NowDate.AddDays(1);

                foreach (KeyValuePair<string, CountryMap> cm in cmDictionary)
                {
                    cm.Value.CaclulateDamage(this);
                }

                if (RefreshAllEvent != null)
                    RefreshAllEvent();

                count--;

                if (count == 0)
                {
                    StaticData.nowTimeScale = Time.timeScale = 1;
                    StartAllGameProcess();
                    grayCamera.amount = 0;
                    analogCamera.noiseIntensity = 0;
                    aiController.StartVirusAI();
                    if (NewGameStarted != null)
                        NewGameStarted();
                    break;
                }
            }
            else
                yield return null;
        }

        CameraShaderEnabled();
    }

    /// <summary>  Метод выздоровления всех стран после окончания игры за антидот
    /// </summary> 
    private IEnumerator Healing()
    {
        analogCamera.enabled = false;

        while (true)
        {
            yield return new WaitForSeconds(0.5f);

            StaticData.NowDate = StaticData.NowDate.AddDays(1);

            foreach(KeyValuePair<string, CountryMap> cm in cmDictionary)
            {
                cm.Value.CaclulateHealing(this);
            }

            if (RefreshAllEvent != null)
                RefreshAllEvent();
        }
    }

    public GameObject shopController;
    /// <summary>  Метод загрузки цикла игры из строки. Стартовый метод
    /// </summary> 
    public void LoadGame(string value)
    {
        string[] parts = value.Split('|');
        StaticData.LoadFromString(parts[1]);
        Virus_player.VirusChange();

        string[] cells = parts[0].Split('&');
        string[] splited;

        for (int i = 0; i < cells.Length; i++)
        {
            splited = cells[i].Split('*');
            cmDictionary[splited[0]].LoadFromStringMass(splited);

            if (cmDictionary[splited[0]].isInfected)
                InfectedCountries.Add(splited[0]);

            splited = null;
        }

        if (RefreshAllEvent != null)
            RefreshAllEvent();
    }

    /// <summary>  Метод сохранения состояния игры в строку
    /// </summary> 
    public string SaveGame()
    {
        System.Text.StringBuilder rtn = new System.Text.StringBuilder();
        var it = cmDictionary.GetEnumerator();
        it.MoveNext();
        for (int i = 0; i < cmDictionary.Count; i++)
        {
            rtn.Append(it.Current.Value.GetSaveString());
            if (i + 1 != cmDictionary.Count)
            {
                rtn.Append('&');
                it.MoveNext();
            }
        }

        rtn.Append('|');
        rtn.Append(StaticData.GetSaveString());

        return rtn.ToString();
    }

    /// <summary>
    /// Only switches off the grey shader. It is used when a loaded game resumes and when the demo
    /// ends.
    /// </summary>
    private void CameraShaderEnabled()
    {
        grayCamera.enabled = false;
    }
}
