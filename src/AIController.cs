/*
 * Runs the computer opponent that buys disease modifications for the virus side and the antidote
 * side. Init copies the modification dictionaries from the two DiseaseWindow objects, and every
 * other method indexes those copies, so Init must run first. NewGameAIVirus gives a new virus its
 * starting upgrades. The two coroutines each count down 200 units of unpaused time and then buy
 * one random affordable modification below level 3. A purchase deducts the price, calls Progress
 * on the modification and reports it to its window through BuyedModifi.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class AIController : MonoBehaviour {
    /// <summary>
    /// Set through TimeScaleChangedHandler; while true, both coroutines stop counting down and only
    /// yield once per frame.
    /// </summary>
    private bool pause;

    /** ИИ для разработки вируса,
        его будет выполнять второй игрок **/
    public DiseaseWindow VirusDisease;

    /** На случай если сделаем ИИ игрока разработки лекарства **/
    public DiseaseWindow AntidoteDisease;

    public Dictionary<string, List<Modification>> ModificationsVirus, ModificationsAntidote;

    public event EmptyEvent AntidoteAIWinEvent;

    public void TimeScaleChangedHandler(bool value) {
        pause = value;
    }

    public void Init() {
        ModificationsVirus = VirusDisease.Modifications;
        ModificationsAntidote = AntidoteDisease.Modifications;
    }

    public void NewGameAIVirus() {
        string Type = VirusDisease.Tabs[0].name;

        // Every modification in the first virus tab gets one level for free; the random upgrades
        // below only draw from the other tabs.
        foreach (var item in ModificationsVirus[Type]) {
            item.Progress();
        }

        // The number of random upgrades grows with difficulty; for example NowDifficult 0.5 gives
        // ceil(3.0) = 3, and 1.2 gives ceil(7.2) = 8.
        int count = Mathf.CeilToInt(6 * StaticData.NowDifficult);

        for (int i = 0; i < count; i++) {

            RandProgVir();
        }

        StaticData.NowVirus.VirusChange();
    }

    [ContextMenu("RandProgVir")]
    public void RandProgVir() {
        // Integer Random.Range excludes its upper bound, so only tabs 1 and 2 are picked, and the
        // same modification can be picked more than once.
        string type = VirusDisease.Tabs[Random.Range(1, 3)].name;
        ProgressVirus(type, Random.Range(0, ModificationsVirus[type].Count));
    }

    public void StartVirusAI() {
        StartCoroutine(VirusAI());
    }

    private IEnumerator VirusAI() {
        float myTime = 200f;
        while (true) {
            if (!pause) {
                myTime -= Time.deltaTime;
                if (myTime <= 0) {
                    myTime = 200f;
                    int presumm = StaticData.VirusProgress.Sum();
                    // Buying goes on only while some entry is below level 3; with 10 entries, it
                    // stops once the levels sum to 30.
                    if (presumm < StaticData.VirusProgress.Length * 3) {
                        List<Modification> modi = new List<Modification>();
                        for (int i = 0; i < 3; i++) {
                            // A candidate must be below level 3 and its next level (index
                            // nowIdModifi + 1) must cost no more than the current DNA; an exact
                            // match is allowed.
                            modi.AddRange(ModificationsVirus[VirusDisease.Tabs[i].name].Where(x => StaticData.VirusProgress[x.id] < 3 && !(StaticData.VirusAndAnidotModifications[x.id][x.nowIdModifi + 1].price > StaticData.NowDna)));
                        }
                        if (modi.Count != 0) {
                            Modification buyed = modi[Random.Range(0, modi.Count)];
                            // The price is read at nowIdModifi + 1 before Progress is called,
                            // which is the same level the filter checked.
                            StaticData.NowDna -= StaticData.VirusAndAnidotModifications[buyed.id][buyed.nowIdModifi + 1].price;

                            buyed.Progress();
                            VirusDisease.BuyedModifi(buyed);
                        }
                    }
                }
                yield return new WaitForFixedUpdate();
            } else {
                yield return null;
            }
        }
    }

    public void StartAntidoteAI() {
        StartCoroutine(AntidoteAI());
    }

    private IEnumerator AntidoteAI() {
        float myTime = 200f;
        while (true) {
            if (!pause) {
                myTime -= Time.deltaTime;
                if (myTime <= 0) {
                    myTime = 200f;
                    int presumm = StaticData.AntidotProgress.Sum();
                    // The cap leaves out one entry's worth of levels; with 10 entries, buying
                    // stops once the levels sum to 27.
                    if (presumm < (StaticData.AntidotProgress.Length - 1) * 3) {
                        List<Modification> modi = new List<Modification>();
                        // Modifications in the first antidote tab cost double, so the filter
                        // requires twice the price in money.
                        modi.AddRange(ModificationsAntidote[AntidoteDisease.Tabs[0].name].Where(x => StaticData.AntidotProgress[x.id] < 3 && !(StaticData.VirusAndAnidotModifications[x.id][x.nowIdModifi + 1].price * 2 > StaticData.NowMoney)));
                        for (int i = 1; i < 3; i++) {
                            modi.AddRange(ModificationsAntidote[AntidoteDisease.Tabs[i].name].Where(x => StaticData.AntidotProgress[x.id] < 3 && !(StaticData.VirusAndAnidotModifications[x.id][x.nowIdModifi + 1].price > StaticData.NowMoney)));
                        }
                        if (modi.Count != 0) {
                            Modification buyed = modi[Random.Range(0, modi.Count)];
                            // The doubled charge is chosen by comparing the parent object's name
                            // with the first tab name, so it matches the filter only while
                            // modifications sit directly under their tab object.
                            StaticData.NowMoney -= ((buyed.transform.parent.name == AntidoteDisease.Tabs[0].name) ? 2 : 1) * StaticData.VirusAndAnidotModifications[buyed.id][buyed.nowIdModifi + 1].price;

                            buyed.Progress();
                            AntidoteDisease.BuyedModifi(buyed);
                        }
                    }
                }
                yield return new WaitForFixedUpdate();
            } else {
                yield return null;
            }
        }
    }
    /// <summary>
    /// Levels up the modification at position id in the list under key and notifies the window,
    /// with no price charged; RandProgVir and NewGameAIVirus use it for free starting upgrades.
    /// </summary>
    public Modification ProgressVirus(string key, int id) {
        Modification buyed = ModificationsVirus[key][id];

        buyed.Progress();
        VirusDisease.BuyedModifi(buyed);

        return buyed;
    }
}
