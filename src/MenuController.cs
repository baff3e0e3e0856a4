/*
 * Sets up the main menu: it initialises translation and static game data, wires menu taps to a
 * sound and to starting play, and loads the game scene when play is chosen.
 */
using UnityEngine;
using System.Collections;


public class MenuController : MonoBehaviour {
	
	public Languages Language=Languages.MULTI;
	public Translator translator;
	public MenuWindowsController menuWindowsController;
	CC_AnalogTV cameraTv;
	
	int NowModePlay = -1;
	
	void Awake(){
		
		translator.Init(Language);
		// StaticData is initialised only once per run, but its game state is cleared on every menu
		// entry.
		if (!StaticData.loaded)	StaticData.Init();
		StaticData.SetClearGame();
		menuWindowsController.Init(PlaySoundTap);
		menuWindowsController.WasTapPlayEvent += StartHiding;
		cameraTv = Camera.main.GetComponentInChildren<CC_AnalogTV>();
		cameraTv.enabled = false;
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
	}
	
	void Start(){
		if(cameraTv.enabled){
			StartCoroutine(CameraNoise());
		}
	}
	
	void Update () {
		
	}
	
	
	void StartHiding(int type) {
		NowModePlay = type;
		StaticData.isVirusGame = true;
		print("-- NowModePlay = "+type);
		CustomLevelLoader.LoadLevel("game");
	}
	
	IEnumerator CameraNoise(){
		float oneNoise=0.083f;
		float twoNoise=0.4f;		
		// Noise eases toward the target each fixed step; once it is within 0.1 of it, the two
		// targets swap, so intensity swings between 0.083 and 0.4.
		while (true){
			cameraTv.noiseIntensity=Mathf.Lerp(cameraTv.noiseIntensity,twoNoise,Time.deltaTime);
			if(Mathf.Abs(cameraTv.noiseIntensity-twoNoise)<0.1f){
				float t=twoNoise;
				twoNoise=oneNoise;
				oneNoise=t;
			}
			yield return new WaitForFixedUpdate();
		}
	}
	
	
	
	public void PlaySoundTap(){
		PlaySound("tap");
	}
	
	public void PlaySound(string value) {
		if(Sounder.Instance != null) Sounder.Instance.Play(value);
	}
	
	
	
}
