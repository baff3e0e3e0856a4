/*
 * Runs ship traffic between ports. Awake fills a stack of StartCount inactive ships,
 * setShipPortList supplies the ports, and a Start game status launches the spawn loop. Each spawn
 * moves a ship from the stack into BusyShips, subscribes it to pause changes and sends it along an
 * iTween path. ENDFUNC then returns the ship and may infect the destination. Stopping the game
 * returns busy ships to the stack, and pause changes are passed on to iTween and to active ships.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShipPortsController : MonoBehaviour
{
	/// <summary>
	/// Idle ships ready to spawn; BusyShips holds the ships that are on a route.
	/// </summary>
	private Stack<ship> Ships; 
	private List<ship> BusyShips; 
	private List<ShipPort> ShipPorts;
	public Transform ForShipsContainer;
	protected  event BoolEvent ChangedTimeScaleEvent;
	public  int StartCount;
	public  float TimeToNextSpawn;

	public bool pause;
	public void Awake(){
		GameObject prefab = StaticData.LoadPrefab ("ship");
		Ships = new Stack<ship>();
		BusyShips = new List<ship>();
		for (int i = 0; i < StartCount; i++) {
			GameObject ship = Instantiate (prefab) as GameObject;
			ship.transform.SetParent (ForShipsContainer);
			ship.SetActive (false);
			Ships.Push(ship.GetComponent<ship>());
		}
		pause = false;
	}

	/// <summary>
	/// Must be called before StartGame, because the spawn loop picks ports from this list.
	/// </summary>
	public void setShipPortList(List<ShipPort> shipPorts){
		 ShipPorts  = shipPorts;
		foreach(var item in ShipPorts){
			item.ChangeSprite(true);
			item.RefreshWay ();
		}
	}
	public void StatusGameChangedHandler(Enum values){
		switch((GameStatus)values){
		case GameStatus.Start: 
			StartGame();
			break;
		case GameStatus.Stop: 
			StopGame();
			break;
		case GameStatus.Restart:
			break;
		}
	}

	public void StopGame(){
		StopAllCoroutines();
		// Halts iTween motion, then moves busy ships back to the idle stack, unsubscribed and
		// inactive.
		iTween.Stop();
		while(BusyShips.Count > 0){
			ship item = BusyShips[0];
			ChangedTimeScaleEvent -= item.TimeScaleChangedHandler;
			item.gameObject.SetActive(false);
			BusyShips.Remove(item);
			Ships.Push(item);
		}
	}
	
	public  void StartGame(){
		StartCoroutine(SpawnShips());
	}

	public void TimeScaleChangedHandler(bool value){
		pause = value;
		if (pause) {
			iTween.Pause ();
		}else{
			iTween.Resume ();
		}
		if (ChangedTimeScaleEvent != null) {
			ChangedTimeScaleEvent(pause);
		}
	}

	
	IEnumerator SpawnShips(){
		WayShip randWay = null;
        bool ShipWillInfect = false;
        float nextSpawn = TimeToNextSpawn;
        while (true) {
			if (!pause) {
				// With no idle ship, this round spawns nothing and the loop waits the current
				// interval.
				if (Ships.Count > 0) {	
					ShipPort randPort = ShipPorts [UnityEngine.Random.Range (0, ShipPorts.Count)];
					randWay = randPort.GetRandomWay (); 
					// A ship sails only if both the starting port and the route's finish port are
					// open.
					if (randPort.GetStatus () == RegionStatus.Open && randWay.Finish.GetShipPort.GetStatus () == RegionStatus.Open) {
						ShipWillInfect = false;
						if (randPort.CountryInfected) {
							// From an infected origin, the ship is infected with probability
							// GetRandomBorder: for example, 0.3 gives about a 30 % chance.
							// Infected ships are tinted red.
							decimal rand = (decimal)UnityEngine.Random.Range (0f, 1f);
							ShipWillInfect = (rand < randPort.GetRandomBorder) ? true : false;
						}
						ship ship = Ships.Pop ();
						BusyShips.Add (ship);
						ChangedTimeScaleEvent += ship.TimeScaleChangedHandler;
						ship.transform.position = randWay.path.nodes [0];
						ship.gameObject.SetActive (true);
						ship.GetComponent<SpriteRenderer> ().color = ShipWillInfect ? Color.red : Color.white;
						Hashtable prmms = new Hashtable ();
						prmms.Add ("myBool", ShipWillInfect);
						prmms.Add ("myWay", randWay);
						prmms.Add ("WhoHide", ship);
						// When the path ends, iTween calls ENDFUNC on this object by name and
						// passes prmms, so these keys must match the ones read there.
						iTween.MoveTo (ship.gameObject, iTween.Hash ("path", iTweenPath.GetPath (randWay.path.pathName), "speed", 2, "easetype", iTween.EaseType.linear, "oncomplete", "ENDFUNC", "oncompletetarget", gameObject, "oncompleteparams", prmms));

					   // The interval grows with the world's dead share: with TimeToNextSpawn 2
					   // and half the population dead, the next wait is 2 + 0.5 × 3 = 3.5 s. Past
					   // 80 % dead the loop ends, and no more ships spawn until StartGame runs
					   // again.
					   decimal rage = StaticData.NowDead / StaticData.FullPopulation;					   
					   nextSpawn = TimeToNextSpawn + ((decimal.ToSingle (rage * 3)));					   
					   if ( rage > (decimal)0.8f) {
						   break;
					   }
					}
				}
			} else {
				// While paused it waits one frame and then the current interval before checking
				// again.
				yield return null;
			}
			yield return new WaitForSeconds (nextSpawn);
		}
	}
	/// <summary>Method of reflection for oncomplete </summary>
	public void ENDFUNC(object vals){       
		Hashtable args = (Hashtable)vals;
		bool willInfect = (bool) args["myBool"];
		WayShip myWay = (WayShip)args["myWay"]; 
		ship myWho = (ship)args["WhoHide"];
		ChangedTimeScaleEvent -= myWho.TimeScaleChangedHandler;
		myWho.gameObject.SetActive(false);
		BusyShips.Remove(myWho);
		Ships.Push(myWho);
		if (willInfect) {
			myWay.Finish.GetShipPort.Infecting ();
		}
	}
	void OnDestroy(){
		// Clears the static iTweenPath registry when this controller is destroyed.
		iTweenPath.paths.Clear ();
	}
}
