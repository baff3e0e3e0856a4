/*
 * Keeps a pool of popup objects, shows them over countries and turns taps into DNA or money. Awake
 * builds startcount inactive popups from the "popup" prefab. GetPopup moves one from the free list
 * to the shown list, creating one if none is free, and PutPopup moves it back. Each show
 * subscribes the popup to tap, hide and time-scale events, and HidenPopup removes those
 * subscriptions before returning it to the pool. PopupChangeActive tells the autoclicker when a
 * popup appears or goes, and autoclicker must be assigned before Awake runs.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

 public class PopupController : MonoBehaviour {

    /// <summary>
    /// Таргет для попапов
    /// </summary>
    public Transform ForPopupContainer;
    public event StringEvent IWantPlaySound;
    public event IntEvent CoinsChangedEvent;
    public event CountryMapEvent PlayTapedEvent;
    /// <summary>
    /// Every shown popup's HidePopup is added here, so raising it asks all shown popups to hide.
    /// </summary>
    protected event EmptyEvent PopupsMustHideEvent;
    protected event BoolEvent ChangedTimeScaleEvent;
    protected event PopupBoolEvent PopupChangeActive;

    /// <summary>
    /// Свободные попапы
    /// </summary>
    private List<Popup> Popups;
    /// <summary>
    /// Показанные попапы
    /// </summary>
    private List<Popup> ShowedPopups;

    private GameObject Pref;
    public int startcount;
    /// <summary>
    /// Goes up on create and put and down on get, so it follows the number of free popups relative
    /// to its starting value.
    /// </summary>
    public int nowcount;

    private CountryMap country;
    public AutoClicker autoclicker;

    void Awake() {
        Pref = StaticData.LoadPrefab("popup");
        Popups = new List<Popup>();
        ShowedPopups = new List<Popup>();
        for(int i = 0; i < startcount; i++) {
            CreateNewPopup();
        }

        PopupChangeActive += autoclicker.PopupChangeActiveHandler;
        ChangedTimeScaleEvent += autoclicker.TimeScaleChangedHandler;
    }

    public void TimeScaleChangedHandler(bool value) {
        if(ChangedTimeScaleEvent != null) {
            ChangedTimeScaleEvent(value);
        }
    }

    /// <summary>
    /// Only Stop is handled, and it returns every shown popup to the pool. The argument must be a
    /// GameStatus, or the cast throws.
    /// </summary>
    public void StatusGameChangedHandler(System.Enum values) {
        GameStatus gs = (GameStatus)values;
        switch(gs) {
            case GameStatus.Stop:
                HideAllPopups();
                break;
        }
    }

    /// <summary>
    /// Показать попап для страны
    /// </summary>
    public void ShowPopup(bool forVirus, PopupType type, int cost, CountryMap country) {
        // Each subscription here is undone in HidenPopup, so a pooled popup never carries handlers
        // from its last use.
        Popup pop = GetPopup();
        pop.TapEvent += TapedPopup;
        PopupsMustHideEvent += pop.HidePopup;
        pop.HidenPopupEvent += HidenPopup;
        ChangedTimeScaleEvent += pop.TimeScaleChangedHandler;
        
        country.SetPositionPopup(pop);
        pop.transform.SetParent(ForPopupContainer);
        pop.ShowPopup(forVirus, type, cost, country);
        if(IWantPlaySound != null)
            IWantPlaySound(type.ToString());
        if(PopupChangeActive != null)
            PopupChangeActive(pop, true);
    }

    /// <summary>
    /// Same steps as ShowPopup, but it returns the popup so the caller can keep a reference.
    /// </summary>
    public Popup ShowPopupAndReturn(bool forVirus, PopupType type, int cost, CountryMap country) {
        Popup pop = GetPopup();
        pop.TapEvent += TapedPopup;
        PopupsMustHideEvent += pop.HidePopup;
        pop.HidenPopupEvent += HidenPopup;
        ChangedTimeScaleEvent += pop.TimeScaleChangedHandler;
        
        country.SetPositionPopup(pop);
        pop.transform.SetParent(ForPopupContainer);
        pop.ShowPopup(forVirus, type, cost, country);
        if(IWantPlaySound != null)
            IWantPlaySound(type.ToString());
        if(PopupChangeActive != null)
            PopupChangeActive(pop, true);
        return pop;
    }

    /// <summary>
    /// The country is stored for PlayTapedEvent in TapedPopup. This path does not subscribe the
    /// popup to time-scale changes and does not raise PopupChangeActive when showing.
    /// </summary>
    public void ShowPopupPlay(CountryMap country) {
        this.country = country;
        // Raised before the new popup subscribes, so only the popups already shown are asked to
        // hide.
        if(PopupsMustHideEvent != null) {
            PopupsMustHideEvent();
        }
        Popup pop = GetPopup();
        pop.TapEvent += TapedPopup;
        PopupsMustHideEvent += pop.HidePopup;
        pop.HidenPopupEvent += HidenPopup;
        
        country.SetPositionPopup(pop);
        pop.transform.SetParent(ForPopupContainer);
        pop.ShowPopup(true, PopupType.VPINPLAY, 0, country);
        if(IWantPlaySound != null)
            IWantPlaySound(PopupType.VPINPLAY.ToString());
    }

    /// <summary>
    /// Возвращение попапа из кэша
    /// </summary>
    private Popup GetPopup() {
        this.nowcount--;

        if(this.Popups.Count < 1)
            CreateNewPopup();
        // Takes the first free popup. CreateNewPopup has just run if the free list was empty, so
        // index 0 exists.
        Popup pop = Popups[0];
        Popups.Remove(pop);
        ShowedPopups.Add(pop);

        return pop;
    }

    /// <summary>
    /// Положить неиспользуемый попап в кэш
    /// </summary>
    private void PutPopup(Popup obj) {
        this.nowcount++;

        obj.gameObject.SetActive(false);
        ShowedPopups.Remove(obj);
        Popups.Add(obj);
    }

    /// <summary>
    /// Новый попап
    /// </summary>
    private void CreateNewPopup() {
        this.nowcount++;

        // After parenting, the local scale is reset to one so the popup's size does not depend on
        // where the prefab instance was placed.
        Popup pop = Instantiate(Pref).GetComponent<Popup>();
        pop.Init();
        pop.gameObject.SetActive(false);
        pop.transform.SetParent(this.ForPopupContainer);
        pop.transform.localScale = Vector2.one;
        this.Popups.Add(pop);
    }

    /// <summary>
    /// Если попап тапнули
    /// </summary>
    private void TapedPopup(Popup obj) {
        // The tap handler is removed first, so one shown popup pays out at most once.
        obj.TapEvent -= TapedPopup;
        if(IWantPlaySound != null)
            IWantPlaySound("tap");
        int cost = obj.IHaveCost;
        // A cost of 0 becomes 1 except for VPINPLAY. For example, a money popup with cost 0 pays
        // 1, while a VPINPLAY popup with cost 0 pays 0.
        cost = cost == 0 && obj.myType != PopupType.VPINPLAY ? 1 : cost;
        if(obj.forVirus) {
            StaticData.NowDna += cost;            
        }
        else {
            obj.country.TakeMyMoney(cost);
            StaticData.NowMoney += cost;
        }
        if(CoinsChangedEvent != null)
            CoinsChangedEvent.Invoke(cost);
        // Uses the country stored by ShowPopupPlay, not the tapped popup's country, and clears it
        // after use.
        if(obj.myType == PopupType.VPINPLAY && PlayTapedEvent != null) {
            PlayTapedEvent.Invoke(country);
            country = null;
        }
        if(PopupChangeActive != null)
            PopupChangeActive(obj, false);
    }

    /// <summary>
    /// Скрыть все попапы
    /// </summary>
    public void HideAllPopups() {
        // The count is read once and index 0 is used every time, because HidenPopup removes that
        // popup from ShowedPopups. With 3 shown popups, three passes each take the new first one.
        for(int i = 0, c = ShowedPopups.Count; i < c; i++) {
            ShowedPopups[0].StopAllCoroutines();
            HidenPopup(ShowedPopups[0]);
        }
    }

    /// <summary>
    /// Если попап скрылся
    /// </summary>
    private void HidenPopup(Popup obj) {
        obj.TapEvent -= TapedPopup;
        PopupsMustHideEvent -= obj.HidePopup;
        obj.HidenPopupEvent -= HidenPopup;
        ChangedTimeScaleEvent -= obj.TimeScaleChangedHandler;

        PutPopup(obj);

        if(PopupChangeActive != null)
            PopupChangeActive(obj, false);
    }

    public void AutoClickStatusChange(bool value) {
        autoclicker.ChangeActive(value);
    }
}
