/*
 * Pools airplane objects and flies them between random airports. Awake creates StartCount inactive
 * planes on a stack. SpawnAirPlane pops a plane when both chosen airports are open, moves it to
 * BusyAirplanes and subscribes it to pause changes. FlyAirPlane animates the plane and returns it
 * to the stack when it lands, infecting the destination if it was flagged. setAirportsList must be
 * called before StartGame, because spawning indexes the airport list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class AirportsController : MonoBehaviour {

    private Stack<airplane> airplanes;
    private List<airplane> BusyAirplanes;
    private List<Airport> airports;
    public Transform ForAirPlanesContainer;
    public int StartCount;
    public float TimeToNextSpawn;
    private bool pause;

    public void Awake() {
        GameObject PrAirplanePrefab = StaticData.LoadPrefab("airplane");

        airplanes = new Stack<airplane>();
        BusyAirplanes = new List<airplane>();

        for (int i = 0; i < StartCount; i++) {
            GameObject airplane = GameObject.Instantiate(PrAirplanePrefab);
            airplane.transform.SetParent(ForAirPlanesContainer);
            airplane.SetActive(false);
            airplanes.Push(airplane.GetComponent<airplane>());
        }

        pause = false;
    }

    /// <summary>
    /// Stores the list used for spawning and shows every airport as open.
    /// </summary>
    public void setAirportsList(List<Airport> airports) {
        this.airports = airports;

        foreach (var item in airports) {
            item.ChangeSprite(true);
        }
    }

    /// <summary>
    /// Passes pause changes on to each plane in flight; a plane subscribes when it is spawned and
    /// unsubscribes when it lands or the game stops.
    /// </summary>
    protected event BoolEvent ChangedTimeScaleEvent;

    public void StatusGameChangedHandler (Enum values) {
        switch ((GameStatus)values) {
            case GameStatus.Start:
                StartGame();
            break;
            case GameStatus.Stop:
                StopGame();
                break;
            case GameStatus.Restart:
                // Restart is accepted but changes nothing.
                break;
        }
    }

    public void StopGame() {
        // Stopping every coroutine also halts each flight in progress, so the planes still in the
        // air are returned to the pool by hand below.
        StopAllCoroutines();

        while (BusyAirplanes.Count>0) {
            airplane airplane = BusyAirplanes[0];
            ChangedTimeScaleEvent -= airplane.TimeScaleChangedHandler;
            airplane.gameObject.SetActive(false);
            BusyAirplanes.Remove(airplane);
            airplanes.Push(airplane);
        }
    }

    public void StartGame() {
        StartCoroutine(SpawnAirPlane());
    }

    public void TimeScaleChangedHandler(bool value) {
        pause = value;
        if (ChangedTimeScaleEvent != null) {
            ChangedTimeScaleEvent(pause);
        }
    }

    private IEnumerator SpawnAirPlane() {
        bool AirplaneWillInfect = false;
        float nextSpawn = TimeToNextSpawn;

        while (true) {
            if (!pause) {
                // When the pool is empty or either airport is closed, nothing spawns this round,
                // but the wait below still happens.
                if (airplanes.Count > 0) {

                    // Start and end may be the same airport; the plane is then already at its
                    // destination and lands on the first step of its flight.
                    Airport start = airports[UnityEngine.Random.Range(0, airports.Count)],
                            end = airports[UnityEngine.Random.Range(0, airports.Count)];
                    if (start.GetStatus() == RegionStatus.Open && end.GetStatus() == RegionStatus.Open) {

                        airplane airplane = airplanes.Pop();
                        BusyAirplanes.Add(airplane);
                        ChangedTimeScaleEvent += airplane.TimeScaleChangedHandler;

                        // ? Летит заражать ?
                        AirplaneWillInfect = false;
                        if (start.CountryInfected) {

                            // The infection chance equals the border value; a border of 0.3
                            // infects roughly 30% of flights.
                            AirplaneWillInfect = (decimal)UnityEngine.Random.Range(0f, 1f) < start.GetRandomBorder;
                        }
                        StartCoroutine(FlyAirPlane(start, end, airplane, AirplaneWillInfect));

                        decimal ProcDead = StaticData.NowDead / StaticData.FullPopulation;
                        // The interval grows with the share of dead; with TimeToNextSpawn 2 and
                        // half the population dead, it becomes 2 + 1.5 = 3.5 seconds.
                        nextSpawn = TimeToNextSpawn + (Decimal.ToSingle(ProcDead*3));

                        // Once more than 80% are dead, the loop ends and no more planes spawn.
                        if (ProcDead > 0.8m) {
                            break;
                        }
                    }
                }
            } else {
                // Paused rounds also fall through to the wait below, so they wait a frame plus
                // nextSpawn.
                yield return null;
            }

            yield return new WaitForSeconds(nextSpawn);
        }
    }

    private IEnumerator FlyAirPlane(Airport start, Airport end, airplane Airplane, bool infected) {
        Airplane.transform.position = start.transform.position;

        Airplane.GetComponent<SpriteRenderer>().color = (infected) ? Color.red : new Color(UnityEngine.Random.Range(0.7f, 1f), UnityEngine.Random.Range(0.7f, 1f), UnityEngine.Random.Range(0.7f, 1f));

        Airplane.transform.localScale = new Vector3(5f, 5f);
        Vector3 whererotate = end.transform.position - Airplane.transform.position;
        float targetAngle = (Mathf.Atan2(whererotate.y, whererotate.x)) * Mathf.Rad2Deg;
        // Atan2 gives -180..180 degrees; negative angles are shifted into 0..360, so -90 becomes
        // 270.
        float where = targetAngle < 0 ? 360 + targetAngle : targetAngle;
        Airplane.transform.eulerAngles = new Vector3(0f, 0f, where);
        Airplane.gameObject.SetActive(true);

        // Half of the starting distance; the plane grows while more than 0.7 of this half remains
        // and shrinks after that. For a distance of 10 it grows until it is within 3.5.
        float dist_part = Vector2.Distance(Airplane.transform.position, end.transform.position) / 2f;

        while (true) {
            if (!pause) {
                // Moves 3 world units per second toward the destination.
                Airplane.transform.position = Vector2.MoveTowards(Airplane.transform.position, end.transform.position, Time.deltaTime*3f);

                if (Vector2.Distance(Airplane.transform.position, end.transform.position) > dist_part * 0.7f) {
                    if (Airplane.transform.localScale.x <= 15f)
                        Airplane.transform.localScale += new Vector3(Time.deltaTime * 10f, Time.deltaTime * 10f);
                } else {
                    if (Airplane.transform.localScale.x >= 5f)
                        Airplane.transform.localScale -= new Vector3(Time.deltaTime * 10f, Time.deltaTime * 10f);
                }

                // Arrival means being within 0.1 units (a squared distance below 0.01).
                if ((Airplane.transform.position - end.transform.position).sqrMagnitude < 0.01f) {
                    Airplane.gameObject.SetActive(false);
                    BusyAirplanes.Remove(Airplane);
                    airplanes.Push(Airplane);
                    ChangedTimeScaleEvent -= Airplane.TimeScaleChangedHandler;

                    if (infected) {
                        end.Infecting();
                    }
                    break;
                }
            }
            yield return new WaitForFixedUpdate();
        }
    }
}
