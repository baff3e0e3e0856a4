/*
 * Runs one country on the map: it keeps that country's healthy, infected and dead counts as
 * decimals, moves people between them, and repaints the country and its infection dots as the
 * shares change. StartCountryInit must run first; it fetches components, scatters dots over the
 * opaque pixels of the sprite, moves the airport, port and highlight into MapController
 * containers, and loads the country's data. CaclulateDamage and CaclulateHealing each advance the
 * country by one step: spread inside the country and to a neighbour, deaths, healing, random
 * border closures, and then news checks through EventsInCountyMap. Clicks are hit-tested against
 * the sprite's alpha and handed on to overlapping countries, and the state can be written to a
 * '*'-separated string and read back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class CountryMap : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Country sprite image; its texture alpha drives hit-testing and dot placement, and its colour
    /// shows the infection level.
    /// </summary>
    Image CountryImg;
    /// <summary>
    /// Highlight image taken from the first child; StartCountryInit moves it to the map's selection
    /// container, and Selecting pulses its alpha.
    /// </summary>
    Image SelectCountry;
    /// <summary>
    /// Container created by GenerateInfectedPoints; dots get their positions in its local space,
    /// and popups stay parented to it.
    /// </summary>
    RectTransform ForPointsCountry;

    public EventsInCountyMap countryEvents;

    MapController Parent;
    /// <summary>
    /// Pixel-adjusted rect of this country's RectTransform, the area from which dot and popup
    /// positions are sampled.
    /// </summary>
    Rect rect;

    /// <summary>
    /// Dots not yet shown, kept inactive; ShowPoints takes them from the front and HidePoints
    /// appends them back.
    /// </summary>
    List<GameObject> AllPoints = new List<GameObject>();
    /// <summary>
    /// Active dots in the order they were shown, so HidePoints removes the oldest first.
    /// </summary>
    List<GameObject> ShowedPoints = new List<GameObject>();
    /// <summary>
    /// select is true while the highlight is pulsing; selecting records that it was pulsing when
    /// the object was disabled, so OnEnable can restart it.
    /// </summary>
    bool selecting = false, select = false;
    /// <summary>
    /// Number of dots this country owns, replaced by the count the map actually hands out, and used
    /// to scale shown dots to the infected share.
    /// </summary>
    int maxPoints;

    Airport airport;
    ShipPort shipPort;

    public event CountryMapEvent TapEvent;

    public event CountryMapBoolEvent AirStatusChangedEvent;
    public event CountryMapBoolEvent ShipStatusChangedEvent;

    public event GameObjectEvent InfectEvent;

    CountryInfo infoCountry;

    /// <summary>
    /// Per-country head counts; infecting, killing and healing apply the same amount to the
    /// matching StaticData totals.
    /// </summary>
    decimal _NowInfected, _NowHealthy, _NowDead;

    RegionStatus AirStatus, ShipStatus;
    int _NowGivedMoney;

    /// <summary>
    /// Multiplier on the chance of closing borders, fixed in StartCountryInit from difficulty and
    /// neighbour count.
    /// </summary>
    float paranoid;

    /// <summary>
    /// Latch set once deaths begin, so deaths continue even after the infected share falls back
    /// under the start threshold.
    /// </summary>
    bool startDeath;

    public GameObject test;

    public Popup CountryPopup;

    /// <summary>
    /// Shared by all countries: false until the first country of a session is infected, which
    /// triggers the one-time PlayMode bonus in InfectCountry; every instance's Awake resets it.
    /// </summary>
    public static bool FirstInfected = false;

    void Awake()
    {
        FirstInfected = false;
    }

    public void Init()
    {
        
    }

    /// <summary>
    /// Order matters here: SelectCountry is read as child 0 before GenerateInfectedPoints inserts
    /// its dot container as the first sibling, CountryImg, Parent and rect must be set before dots
    /// are placed, and ResetData must load infoCountry before paranoid reads its neighbours. The
    /// airport and port are found by name while they are still children, then moved to shared map
    /// containers and opened.
    /// </summary>
    public void StartCountryInit()
    {
        CountryImg = GetComponent<Image>();
        SelectCountry = transform.GetChild(0).GetComponent<Image>();

        Parent = gameObject.GetComponentInParent<MapController>();

        rect = RectTransformUtility.PixelAdjustRect(GetComponent<RectTransform>(), GetComponent<Canvas>());

        Transform q_obj = transform.Find("Airport");
        if (q_obj != null)
        {
            airport = q_obj.GetComponent<Airport>();
        }

        GenerateInfectedPoints();

        SelectCountry.transform.SetParent(Parent.ForSelectingContainer);
        
        if (airport != null)
        {
            airport.transform.SetParent(Parent.ForAirportContainer);
            AirStatus = RegionStatus.Open;
        }

        q_obj = transform.Find("ShipPort");
        if (q_obj != null)
        {
            shipPort = q_obj.GetComponent<ShipPort>();
        }

        if (shipPort != null)
        {
            shipPort.transform.SetParent(Parent.ForShipPortContainer);
            ShipStatus = RegionStatus.Open;
        }

        ResetData();

        // With no neighbours paranoid is 1 - difficulty; otherwise it falls by 0.15 * difficulty²
        // per neighbour, e.g. 3 neighbours at difficulty 0.5 give 1 - 3 * 0.25 * 0.15 = 0.8875.
        float richPar = 1f - StaticData.NowDifficult;
        paranoid = infoCountry.Neighbour.Count == 0 ? richPar : 1f - infoCountry.Neighbour.Count * Mathf.Pow(StaticData.NowDifficult, 2f) * 0.15f;

        countryEvents = new EventsInCountyMap(this);
    }

    void Start()
    {

    }

    /// <summary>
    /// Deactivating the object stops its coroutines, so a pulse that was running at that point is
    /// restarted here from a cleared highlight.
    /// </summary>
    void OnEnable()
    {
        if (selecting)
        {
            selecting = false;
            StopSelect();
            StartSelect();
        }
    }

    void OnDisable()
    {
        if (select)
            selecting = true;
    }

    /// <summary>
    /// Looks the country up in StaticData.Countries by this object's name and makes the whole
    /// population healthy. Only statuses that are not None are reopened, each raising its changed
    /// event with true; the StaticData totals are not touched here.
    /// </summary>
    public void ResetData()
    {
        infoCountry = StaticData.Countries[gameObject.name];

        _NowInfected = 0;
        _NowHealthy = infoCountry.population;
        _NowDead = 0;

        _NowGivedMoney = 0;

        if (AirStatus != RegionStatus.None)
        {
            AirStatus = RegionStatus.Open;
            
            if (AirStatusChangedEvent != null)
                AirStatusChangedEvent(this, true);
        }

        if (ShipStatus != RegionStatus.None)
        {
            ShipStatus = RegionStatus.Open;

            if (ShipStatusChangedEvent != null)
                ShipStatusChangedEvent(this, true);
        }
    }

    /// <summary>
    /// Runs the same in-country spread as CaclulateDamage, without the neighbour, death, border or
    /// news steps and without repainting.
    /// </summary>
    public void InfectSomePeoples()
    {
        float inf, non, dead;

        StaticData.NowVirus.GetStrongInfectivityForCounty(infoCountry, out inf, out non, out dead);

        print(" -- Infect some peoples in country: name = " + name + " / _NowHealthy = " + _NowHealthy + " / _NowInfected = " + _NowInfected);

        if (_NowHealthy > 0)
        {
            // Example: population 1,000,000 and infectivity 0.5 with nobody infected give (500,000
            // + 0) * 0.0009 = 450 new infections; with 450 infected the next call gives (500,000 +
            // 225) * 0.0009 = 450.2025. The amount is capped at the healthy count, so healthy
            // never goes negative.
            decimal q_NowInfected = ((infoCountry.population * (decimal)inf) + (_NowInfected * (decimal)inf)) * 0.0009m;
            q_NowInfected = _NowHealthy < q_NowInfected ? _NowHealthy : q_NowInfected;

            _NowHealthy = _NowHealthy - q_NowInfected;
            _NowInfected = _NowInfected + q_NowInfected;

            StaticData.NowHealthy -= q_NowInfected;
            StaticData.NowInfected += q_NowInfected;
        }
    }

    /// <summary>
    /// Moves a whole number of people from healthy to infected, capped at the current healthy
    /// count, and applies the same change to the StaticData totals.
    /// </summary>
    public void AddInfected(int infected)
    {
        if (infected > NowHealthy)
            infected = (int)NowHealthy;

        _NowHealthy = _NowHealthy - infected;
        _NowInfected = _NowInfected + infected;

        StaticData.NowHealthy -= infected;
        StaticData.NowInfected += infected;
    }

    /// <summary>
    /// One outbreak step. Spread, neighbour infection, deaths and repainting happen only once the
    /// country has any infected or dead; border closure is rolled on every call, and news checks
    /// run last.
    /// </summary>
    public void CaclulateDamage(GameController GC)
    {
        float inf, non, dead;

        StaticData.NowVirus.GetStrongInfectivityForCounty(infoCountry, out inf, out non, out dead);

        if ((_NowInfected + _NowDead) > 0)
        {
            //Infect peoples
            if (_NowHealthy > 0)
            {
                // Same formula and cap as InfectSomePeoples.
                decimal q_NowInfected = ((infoCountry.population * (decimal)inf) + (_NowInfected * (decimal)inf)) * 0.0009m;
                q_NowInfected =  _NowHealthy < q_NowInfected ? _NowHealthy : q_NowInfected;

                _NowHealthy = _NowHealthy - q_NowInfected;
                _NowInfected = _NowInfected + q_NowInfected;

                StaticData.NowHealthy -= q_NowInfected;
                StaticData.NowInfected += q_NowInfected;
            }


            //Infect random country
            float vChance = ((inf / StaticData.NowVirus.GetFullInfectivity()) * GetPerInfected * StaticData.NowVirus.NowModifics[Modification.speedingVirus] * 0.08f);
            // The chance just computed scales with this virus's infectivity here relative to its
            // full infectivity, the infected share and the speedingVirus modifier; e.g. a ratio of
            // 0.5, an infected share of 0.5 and a modifier of 1 give 0.02, a 2% chance per step.
            float rCountry = UnityEngine.Random.Range(0f, 1f);

            if (rCountry < vChance)
            {
                // Each successful roll infects only the first uninfected neighbour in list order;
                // GC.GetCountry must resolve every neighbour name.
                foreach (string country in infoCountry.Neighbour)
                {
                    CountryMap cm = GC.GetCountry(country);

                    if (!cm.isInfected)
                    {
                        cm.InfectCountry();
                        break;
                    }
                        
                }
            }

            //Death
            if ((_NowInfected > 0 && infoCountry.population / 20 <= _NowInfected) || startDeath)
            {
                // Deaths start once infected reach a twentieth of the population, e.g. 50,000 of
                // 1,000,000, and then continue on every step through the startDeath latch.
                startDeath = true;

                // Raises the first-death news on every step once at least one person has died;
                // EventsInCountyMap adds no once-only guard.
                if (_NowDead >= 1)
                    countryEvents.CheckFirstDeath();

                float resultDecr = 1 + inf - dead;

                //Deaths peoples
                decimal q_NoveDead = ((_NowInfected + _NowHealthy) * (decimal)dead) * 0.0009509m;
                // New deaths are (infected + healthy) * lethality * 0.0009509, capped at the
                // infected count; e.g. 1,000,000 living at lethality 0.1 gives 95.09.
                q_NoveDead = _NowInfected < q_NoveDead ? _NowInfected : q_NoveDead;

                _NowInfected = _NowInfected - q_NoveDead;
                _NowDead = _NowDead + q_NoveDead;

                StaticData.NowInfected -= q_NoveDead;
                StaticData.NowDead += q_NoveDead;
            }

            ChangeGraphic();
        }

        // Closure is rolled only while at least one of air or ship is open; a None status is never
        // changed here.
        if (NowAirStatus != RegionStatus.None || NowShipStatus != RegionStatus.None)
        {
            if (NowAirStatus == RegionStatus.Open || NowShipStatus == RegionStatus.Open)
            {

                // Air and ship are rolled separately against infectedShare * paranoid * 0.0008,
                // e.g. half infected with paranoid 1 gives 0.0004 per step.
                float rChance = GetPerInfected * paranoid * 0.0008f;
                float rRand = UnityEngine.Random.Range(0f, 1f);

                if (rRand < rChance && NowAirStatus != RegionStatus.None)
                    NowAirStatus = RegionStatus.Close;

                rRand = UnityEngine.Random.Range(0f, 1f);

                if (rRand < rChance && NowShipStatus != RegionStatus.None)
                    NowShipStatus = RegionStatus.Close;


                // From 20% dead a second roll, also weighted by the virus's non output, can close
                // both at once; only statuses that are neither None nor Close are set, so no
                // repeat close events are raised.
                if (GetPerDead >= 0.2f)
                {
                    rChance = (GetPerDead + GetPerInfected) * paranoid * non * 0.0008f;
                    rRand = UnityEngine.Random.Range(0f, 1f);

                    if (rRand < rChance)
                    {
                        if (NowAirStatus != RegionStatus.None && NowAirStatus != RegionStatus.Close)
                            NowAirStatus = RegionStatus.Close;

                        if (NowShipStatus != RegionStatus.None && NowShipStatus != RegionStatus.Close)
                            NowShipStatus = RegionStatus.Close;
                    }
                }
            }
        }

        // Runs on every step, even for countries with nobody infected.
        countryEvents.WhatHappend();
    }

    /// <summary>
    /// Heals up to 1% of the population per call, e.g. 10,000 of 1,000,000, capped at the infected
    /// count, then hides dots so the shown count falls toward maxPoints times the infected share
    /// and repaints with the same colour formula as ChangeGraphic.
    /// </summary>
    public void CaclulateHealing(GameController GC)
    {
        if (_NowInfected > 0)
        {
            decimal addSomeNow = (infoCountry.population * 0.01m);
            decimal q_NowHealed = _NowInfected < addSomeNow ? _NowInfected : addSomeNow;

            _NowHealthy = _NowHealthy + q_NowHealed;
            _NowInfected = _NowInfected - q_NowHealed;

            StaticData.NowHealthy += q_NowHealed;
            StaticData.NowInfected -= q_NowHealed;

            int hlf = (int)(maxPoints - (maxPoints * (GetPerHelthy + GetPerDead)));
            // A zero or negative difference hides nothing, since the loop in HidePoints does not
            // run.
            HidePoints(ShowedPoints.Count - hlf);

            byte g_Inf = (byte)(255f - ((GetPerInfected + GetPerDead) * 105f));
            byte rg_healthy = (byte)(((1f - GetPerDead) * 105f) + 150f);

            CountryImg.color = new Color32(rg_healthy, g_Inf, g_Inf, 255);
        }
    }

    /// <summary>
    /// Infects one person in a country with no infected or dead, unless the game is stopped, then
    /// shows one dot and raises InfectEvent; the ContextMenu attribute also lets it be triggered
    /// from the inspector.
    /// </summary>
    [ContextMenu("Infect")]
    public void InfectCountry()
    {
        if (!isInfected && StaticData.NowGameStatus != GameStatus.Stop)
        {
            _NowHealthy = _NowHealthy - 1;
            _NowInfected = _NowInfected + 1;

            StaticData.NowHealthy -= 1;
            StaticData.NowInfected += 1;

            // Only the session's first infected country gets the bonus from the saved PlayMode:
            // 5,000,000 for modes 1 and 4, 10,000,000 for 2, 2,500,000 for 3 and 1,000,000 for 5;
            // any other mode adds nothing, and AddInfected caps each amount at the healthy count.
            if (!FirstInfected)
            {
                int playMode = PlayerPrefsHelper.GetInt("PlayMode", 0);
                print("first infected / mode = " + playMode);

                switch (playMode)
                {
                    case 1:
                    {
                        AddInfected(5000000);
                        break;
                    }

                    case 2:
                    {
                        AddInfected(10000000);
                        break;
                    }

                    case 3:
                    {
                        AddInfected(2500000);
                        break;
                    }

                    case 4:
                    {
                        AddInfected(5000000);
                        break;
                    }

                    case 5:
                    {
                        AddInfected(1000000);
                        break;
                    }
                }

                FirstInfected = true;
            }

            print(" -- Infect country: name = " + name + " / _NowHealthy = " + _NowHealthy + " / _NowInfected = " + _NowInfected);

            // Only one dot is shown here even after a PlayMode bonus; ChangeGraphic catches the
            // count up on the next damage step.
            ShowPoints(1);

            if (InfectEvent != null)
                InfectEvent(gameObject);
        }
    }

    /// <summary>
    /// Keeps the shown dots at maxPoints times the infected-plus-dead share plus one, e.g.
    /// maxPoints 100, a share of 0.3 and 10 shown give ShowPoints(21) for 31 shown; if more are
    /// already shown, none are hidden. Red falls from 255 to 150 as the dead share rises, and green
    /// and blue fall from 255 to 150 as the infected-plus-dead share rises, so half infected with
    /// no dead gives (255, 202, 202).
    /// </summary>
    void ChangeGraphic()
    {
        var q_CountPoints = (int)(maxPoints * (GetPerInfected + GetPerDead));
        ShowPoints(q_CountPoints - ShowedPoints.Count + 1);
        
        byte g_Inf = (byte)(255f - ((GetPerInfected + GetPerDead) * 105f));
        byte rg_healthy = (byte)(((1f - GetPerDead) * 105f) + 150f);

        CountryImg.color = new Color32(rg_healthy, g_Inf, g_Inf, 255);
    }
    
    /// <summary>
    /// Builds a word list describing the country: economy, urbanization and a singular or plural
    /// noun chosen by typeCountry, then temperature and climate phrases. Every path adds exactly
    /// seven entries, and the urbanization entry is left blank when the country is neither
    /// urbanized nor farming.
    /// </summary>
    public List<string> GetInfoAboutCountry()
    {
        List<string> q_list = new List<string>();
        
        if (infoCountry.typeCountry == CountryType.NotReach)
        {
            q_list.Add(infoCountry.economics == CountryEconomics.Poor ? "бедная" :
                (infoCountry.economics == CountryEconomics.NotReach ? "небогатая" : "богатая"));
            q_list.Add(infoCountry.urbanization == CountryUrban.Urbanized ? "урбанизированная" :
                (infoCountry.urbanization == CountryUrban.Farm ? "сельскохозяйственная" : string.Empty));
            q_list.Add("страна");
        }
        else
        {
            q_list.Add(infoCountry.economics == CountryEconomics.Poor ? "бедные" :
                (infoCountry.economics == CountryEconomics.NotReach ? "небогатые" : "богатые"));
            q_list.Add(infoCountry.urbanization == CountryUrban.Urbanized ? "урбанизированные" :
                (infoCountry.urbanization == CountryUrban.Farm ? "сельскохозяйственные" : string.Empty));
            q_list.Add("страны");
        }

        q_list.Add("с");

        q_list.Add(infoCountry.temperature == CountryTemperature.Hot ? "жарким" :
            (infoCountry.temperature == CountryTemperature.Cold ? "холодным" : "умеренным"));
        q_list.Add(infoCountry.climate == CountryClimate.Dry ? "cухим" : "влажным");
        q_list.Add("климатом");

        return q_list;
    }

    public decimal FullPopulation
    {
        get
        {
            return infoCountry.population;
        }
    }

    public decimal NowInfected
    {
        get
        {
            return _NowInfected;
        }
    }
    public decimal NowHealthy
    {
        get
        {
            return _NowHealthy;
        }
    }

    public decimal NowDead
    {
        get
        {
            return _NowDead;
        }
    }

    /// <summary>
    /// Shares of the population in each state, computed in decimal and then narrowed to float; the
    /// population must be non-zero, since decimal.Divide throws on zero.
    /// </summary>
    public float GetPerInfected
    {
        get
        {
            return (float)decimal.Divide(_NowInfected, infoCountry.population);
        }
    }

    public float GetPerDead
    {
        get
        {
            return (float)decimal.Divide(_NowDead, infoCountry.population);
        }
    }

    public float GetPerHelthy
    {
        get
        {
            return (float)decimal.Divide(_NowHealthy, infoCountry.population);
        }
    }

    /// <summary>
    /// Setting it raises AirStatusChangedEvent with true for Open and false for any other status
    /// except None, which raises nothing.
    /// </summary>
    public RegionStatus NowAirStatus
    {
        get
        {
            return AirStatus;
        }
        private set
        {
            AirStatus = value;

            if (AirStatus != RegionStatus.None)
            {
                bool statOpen = AirStatus == RegionStatus.Open ? true : false;

                if (AirStatusChangedEvent != null)
                    AirStatusChangedEvent(this, statOpen);
            }
        }
    }

    /// <summary>
    /// Same event rule as NowAirStatus, for ShipStatusChangedEvent.
    /// </summary>
    public RegionStatus NowShipStatus
    {
        get
        {
            return ShipStatus;
        }
        private set
        {
            ShipStatus = value;

            if (ShipStatus != RegionStatus.None)
            {
                var statOpen = ShipStatus == RegionStatus.Open ? true : false;

                if (ShipStatusChangedEvent != null)
                    ShipStatusChangedEvent(this, statOpen);
            }
        }
    }

    public int NowGivedMoney
    {
        get
        {
            return _NowGivedMoney;
        }
    }

    public Airport GetAirport
    {
        get
        {
            return airport;
        }
    }

    public ShipPort GetShipPort
    {
        get
        {
            return shipPort;
        }
    }

    /// <summary>
    /// Counts a country as infected once anyone is infected or dead, so a fully dead country stays
    /// infected and InfectCountry will not reseed it.
    /// </summary>
    public bool isInfected
    {
        get
        {
            return (NowInfected + NowDead) > 0;
        }
    }

    public List<string> GetNeighbour
    {
        get
        {
            return infoCountry.Neighbour;
        }
    }
    //from areas
    void ShowPoints(int count)
    {
        // Activates up to count dots taken from the front of AllPoints, clamped to how many
        // remain; a zero or negative count does nothing.
        count = AllPoints.Count >= count ? count : AllPoints.Count;

        for (int i = 0; i < count; ++i)
        {
            GameObject pp = AllPoints[0];
            AllPoints.Remove(pp);

            pp.SetActive(true);

            ShowedPoints.Add(pp);
        }
    }

    /// <summary>
    /// Deactivates the oldest shown dots and returns them to the end of AllPoints; callers must not
    /// ask for more dots than are shown.
    /// </summary>
    void HidePoints(int count)
    {
        count = ShowedPoints.Count <= count ? count : count;

        for (int i = 0; i < count; ++i)
        {
            GameObject pp = ShowedPoints[0];
            ShowedPoints.Remove(pp);

            pp.SetActive(false);

            AllPoints.Add(pp);
        }
    }

    //from country
    public int HowMuchICanGiveMoney()
    {
        // Returns -1 once the whole population is dead; otherwise a random amount from 1 to
        // ceil((richness + 0.1) * 3) - 1, since Unity's integer Random.Range excludes its upper
        // bound, e.g. richness 1 gives ceil(3.3) = 4 and amounts 1 to 3.
        var money = 0;

        if (_NowDead == FullPopulation)
        {
            money = -1;
        }
        else
        {
            money = UnityEngine.Random.Range(1, Mathf.CeilToInt((infoCountry.CountryEconomicsRich() + 0.1f) * 3f));
        }

        return money;
    }

    /// <summary>
    /// Only adds to the running total that GetSaveString writes out; no bound is applied.
    /// </summary>
    public void TakeMyMoney(int cost)
    {
        _NowGivedMoney += cost;
    }

    public void GiveDNA()
    {
    }

    /// <summary>
    /// Maps the click's screen point into this image's local space, shifts it by the rect origin
    /// and scales it into texel offsets added to the sprite's start in its texture; returns true
    /// when that texel is fully transparent.
    /// </summary>
    bool IsAlphaPoint(PointerEventData eventData)
    {
        Vector2 imgPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(GetComponent<RectTransform>(), eventData.position, eventData.pressEventCamera, out imgPos);

        Vector2 PointerPos = new Vector2(imgPos.x - rect.x, imgPos.y - rect.y);

        Vector2 texPosition = new Vector2(CountryImg.sprite.texture.width * CountryImg.sprite.uv[2].x, CountryImg.sprite.texture.height * CountryImg.sprite.uv[2].y);

        int sldCountX = (int)((PointerPos.x / rect.height * CountryImg.sprite.textureRect.height));
        int sldCountY = (int)((PointerPos.y / rect.width * CountryImg.sprite.textureRect.width));

        texPosition = texPosition + new Vector2(sldCountX, sldCountY);

        return IsAlphaPoint((int)texPosition.x, (int)texPosition.y);
    }

    /// <summary>
    /// True only when the texel's alpha is exactly 0; GetPixel needs a readable texture.
    /// </summary>
    bool IsAlphaPoint(int x, int y)
    {
        return CountryImg.sprite.texture.GetPixel(x, y).a > 0f ? false : true;
    }

    /// <summary>
    /// Tries a click handed on from another country: an opaque hit raises this country's TapEvent;
    /// otherwise this country is removed from the shared list and the next one is tried, and when
    /// the list runs out TapEvent is raised with null.
    /// </summary>
    public void MayBeYouWantClickMe(List<CountryMap> ResultsCountryMap, PointerEventData eventData)
    {
        if (!IsAlphaPoint(eventData))
        {
            print("MayBeYouWantClickMe: " + gameObject.name + " / IsAlphaPoint = false");
            if (TapEvent != null)
                TapEvent(this);
        }
        else
        {
            print("MayBeYouWantClickMe: " + gameObject.name + " / IsAlphaPoint = true");

            ResultsCountryMap.Remove(this);

            if (ResultsCountryMap.Count > 0)
            {
                ResultsCountryMap[0].MayBeYouWantClickMe(ResultsCountryMap, eventData);
            }
            else
            {
                if (TapEvent != null)
                    TapEvent(null);
            }
        }
    }

    /// <summary>
    /// Transparent clicks fall through to the other CountryMaps found by a full UI raycast, in
    /// raycast order, with this one excluded; dots also route their taps here.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!IsAlphaPoint(eventData))
        {
            print("OnPointerClick: " + gameObject.name + " / IsAlphaPoint = false");
            if (TapEvent != null)
                TapEvent(this);
        }
        else
        {
            print("OnPointerClick: " + gameObject.name + " / IsAlphaPoint = true");

            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, results);

            var ResultsCountryMap = results.Select(x => x.gameObject.GetComponent<CountryMap>()).ToList();

            ResultsCountryMap.RemoveAll(x => x == null || x.gameObject == gameObject);

            if (ResultsCountryMap.Count > 0)
            {
                ResultsCountryMap[0].MayBeYouWantClickMe(ResultsCountryMap, eventData);
            }
            else
            {
                if (TapEvent != null)
                    TapEvent(null);
            }
        }
    }

    /// <summary>
    /// Stops every coroutine on this component, not just the pulse, and hides the highlight.
    /// </summary>
    public void StopSelect()
    {
        select = false;

        StopAllCoroutines();

        SelectCountry.color = new Color32(255, 255, 255, 0);
    }

    public void StartSelect()
    {
        select = true;

        StartCoroutine(Selecting());
    }

    /// <summary>
    /// count grows by 5 / nowTimeScale per physics step and wraps to 0 above 300, and PingPong
    /// turns it into an alpha rising from 0 to 150 and back. Lerp clamps t to 1, so once count
    /// reaches 1 the colour takes the target alpha directly.
    /// </summary>
    IEnumerator Selecting()
    {
        int alpha = 0;
        float count = 0;

        for (; ; )
        {
            alpha = (int)Mathf.PingPong(count, 150f);
            count = count > 300f ? 0f : count + 5f / StaticData.nowTimeScale;

            SelectCountry.color = new Color32(255, 255, 255, (byte)Mathf.Lerp(SelectCountry.color.a, alpha, count));

            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Creates the dot container as this country's first child, anchored bottom-left with zero
    /// offsets and unit scale, on layer 5 with the Map tag.
    /// </summary>
    void GenerateInfectedPoints()
    {
        GameObject forPoints = new GameObject("ForPointsCountries");
        forPoints.AddComponent<RectTransform>();
        ForPointsCountry = forPoints.GetComponent<RectTransform>();

        ForPointsCountry.tag = ("Map");
        ForPointsCountry.gameObject.layer = 5;
        ForPointsCountry.SetParent(transform);
        ForPointsCountry.SetAsFirstSibling();

        ForPointsCountry.anchorMax = Vector2.zero;
        ForPointsCountry.anchorMin = Vector2.zero;

        ForPointsCountry.offsetMin = Vector2.zero;
        ForPointsCountry.offsetMax = Vector2.zero;

        ForPointsCountry.localPosition = Vector2.zero;
        ForPointsCountry.localScale = Vector2.one;
        

        // The dot budget grows with the share of the texture the sprite occupies, plus 0.0044,
        // times 2800: a sprite a quarter as wide and a quarter as tall as its texture gives
        // (0.0625 + 0.0044) * 2800 = 187. The one country matched by name below gets a fifth of
        // that.
        float s_RD = (CountryImg.sprite.textureRect.height / CountryImg.sprite.texture.height) *
            (CountryImg.sprite.textureRect.width / CountryImg.sprite.texture.width) + 0.0044f;

        if (gameObject.name == "Центральная Европа")
        {
            s_RD *= 0.2f;
        }

        maxPoints = (int)(s_RD * 2800);

        AllPoints.AddRange(Parent.GetPoints(maxPoints));
        // The map may return fewer dots than asked for, so the real count replaces the budget.
        maxPoints = AllPoints.Count;

        for (int i = 0; i < AllPoints.Count; ++i)
        {
            AllPoints[i].GetComponent<PointInfected>().TapEvent += new CountryTap(OnPointerClick);

            // Each dot is positioned in the country's local space and then moved to the shared
            // container; SetParent keeps the world position by default, so the dot stays where it
            // was placed.
            AllPoints[i].transform.SetParent(ForPointsCountry);

            AllPoints[i].transform.localScale = Vector2.one;
            AllPoints[i].transform.localPosition = GetRandomPosition();

            AllPoints[i].transform.SetParent(Parent.ForPointsContainer);
            AllPoints[i].gameObject.isStatic = true;
        }
    }
    
    /// <summary>
    /// Samples random points in rect until one lands on an opaque texel of the sprite, then returns
    /// it offset by rect.min in this object's local space; it retries with no limit, so the sprite
    /// needs opaque pixels.
    /// </summary>
    public Vector2 GetRandomPosition()
    {
        var ksAttempt = 0;
        var q_vec = Vector2.zero;

        while (true)
        {
            var q_width = UnityEngine.Random.Range(0f, rect.width);
            var q_height = UnityEngine.Random.Range(0f, rect.height);

            Vector2 texPosition = new Vector2(CountryImg.sprite.texture.width * CountryImg.sprite.uv[2].x, CountryImg.sprite.texture.height * CountryImg.sprite.uv[2].y);

            int sldCountX = (int)((q_width / rect.width * CountryImg.sprite.textureRect.width));
            int sldCountY = (int)((q_height / rect.height * CountryImg.sprite.textureRect.height));

            texPosition = texPosition + new Vector2(sldCountX, sldCountY);

            if (!IsAlphaPoint((int)texPosition.x, (int)texPosition.y))
            {
                q_vec = new Vector2(q_width + rect.min.x, q_height + rect.min.y);

                break;
            }

            ksAttempt++;
        }

        return q_vec;
    }

    void LateUpdate()
    {
    }

    /// <summary>
    /// Places the popup at a random opaque spot and keeps it under the country's dot container, so
    /// it moves with the country.
    /// </summary>
    public void SetPositionPopup(Popup obj)
    {
        obj.transform.SetParent(ForPointsCountry);

        obj.transform.localScale = Vector2.one;
        obj.transform.localPosition = GetRandomPosition();

        CountryPopup = obj;
    }
    
    /// <summary>
    /// Seven '*'-separated fields: name, infected, healthy, dead, air and ship status as integers,
    /// and money given; LoadFromStringMass reads them back by the same indices.
    /// </summary>
    public string GetSaveString()
    {
        return string.Format("{0}*{1}*{2}*{3}*{4}*{5}*{6}", gameObject.name, _NowInfected, _NowHealthy, _NowDead, (int)NowAirStatus, (int)NowShipStatus, _NowGivedMoney);
    }

    /// <summary>
    /// Values[0], the name, is ignored here. Statuses go through the property setters so their
    /// changed events fire, but the StaticData totals are not updated; dots and colour are rebuilt
    /// only if anyone is infected or dead.
    /// </summary>
    public void LoadFromStringMass(string[] Values)
    {
        _NowInfected = Convert.ToDecimal(Values[1]);
        _NowHealthy = Convert.ToDecimal(Values[2]);
        _NowDead = Convert.ToDecimal(Values[3]);

        NowAirStatus = (RegionStatus)Convert.ToInt32(Values[4]);
        NowShipStatus = (RegionStatus)Convert.ToInt32(Values[5]);

        _NowGivedMoney = Convert.ToInt32(Values[6]);

        if ((_NowDead + _NowInfected) > 0)
        {
            ChangeGraphic();
        }
    }
}
