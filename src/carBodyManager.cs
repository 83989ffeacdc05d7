/*
 * Manages pools of selectable car bodies: which ones are unlocked, what stats they carry and which
 * one is shown on the player car. Start reads the chosen group and body and an unlock-all flag
 * from PlayerPrefs. It then marks owned cars available and copies each prefab's CarConfig stats
 * into its entry. actualizeCarConfiguration pushes the chosen entry into the driving scripts, and
 * fastSelCarBody swaps the displayed model.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using UnityEngine.Purchasing;
public class carBodyManager : MonoBehaviour {
	
	/// <summary>
	/// One selectable body: its prefab, whether the player may use it, and stats that are filled
	/// from the prefab's CarConfig when the pools are scanned.
	/// </summary>
	[System.Serializable]	public class CarGameObject
	{
		public GameObject car;
		public bool available;
		 
		// configurations
		public float __maxSpeed;
		public float __maxBoostSpeed;
		public bool __carHasSkidTrail = true;

	}

	
	/// <summary>
	/// A group of bodies gated by a PlayerPrefs counter; the pool counts as unlocked when the value
	/// under key is at least minKeyValue.
	/// </summary>
	[System.Serializable]	public class CarPools
	{
		public string poolName;
		public string key;
		public int minKeyValue;
		public bool __unlocked;
		public CarGameObject[] pool;
	}
	
	
	
	
	public GameObject originalSkyCar;

	public CarPools[] skyCarPool;
	private CarGameObject[] skyCarList;

	GameObject replacement;
	TransformPreDefine defined_transform;
		
		
	Vector3 startBodyPosition;
	Vector3 actualBodyPosition;
	Vector3 targetBodyPosition;
									 
	int carID;
	public carGameController carGameControllerScript;
	public CarController carControllerScript;
	public PowerUpBoost powerUpBoostScript;
	CarConfig carConfiguration;

	
	int __actualBodyNr;
	int __actualGroup;
	int __lastValidBodyNr;
	int __lastValidGroup;

	int maxBodyNr;
	int maxPoolNr;

	private string unlockOverrideKey = "payed";
	private string carCounterKey = "unlockedCars";



	public bool	__unlockOverride;
	public string unlockedConfigString;
	public int __unlockedCarsCounter;

	public WheelEffects[] _WheelEffects;
	
	void Start(){
		// PlayerPrefs.GetInt returns 0 for a missing key, so a first run selects body 0 of group
		// 0.
		carID = PlayerPrefs.GetInt("LoadedCarID");
		__actualBodyNr = carID;
		__actualGroup = PlayerPrefs.GetInt("LoadedCarGroup");

		int unlockValue = PlayerPrefs.GetInt(unlockOverrideKey);
		// Only a stored value of exactly 1 turns on the override that unlocks every car.
		if (unlockValue == 1) {
			__unlockOverride = true;
		}
		
		unlockBuyedCars_Pool(true);
	
	}





	void setBuyState ( bool state){
		int intState = 0;
		if (state == true) {
						intState = 1;
				}
		
		// Ownership is stored under the prefab's name, so renaming a car prefab loses its purchase
		// record.
		PlayerPrefs.SetInt(skyCarPool[__actualGroup].pool[__actualBodyNr].car.name, intState);
				skyCarPool[__actualGroup].pool[__actualBodyNr].available = state;
	}

	
			


		
		public void actualizeCarConfiguration(){
		
		if(carGameControllerScript != null){
				// __maxSpeed feeds the target speed, the controller's top speed and both boost
				// restore values; only ActiveBoostSpeed takes __maxBoostSpeed.
				carGameControllerScript.targetSpeed = skyCarPool[__actualGroup].pool[__actualBodyNr].__maxSpeed;
				}

		if(powerUpBoostScript != null){
			powerUpBoostScript.ActiveBoostSpeed = skyCarPool[__actualGroup].pool[__actualBodyNr].__maxBoostSpeed;
    	powerUpBoostScript.__originalTopspeed = skyCarPool[__actualGroup].pool[__actualBodyNr].__maxSpeed;
			powerUpBoostScript.__originalCarMaxSpeed = skyCarPool[__actualGroup].pool[__actualBodyNr].__maxSpeed;
			 
				}
		
		if(carControllerScript != null){
				carControllerScript.m_Topspeed = skyCarPool[__actualGroup].pool[__actualBodyNr].__maxSpeed;
				}


		if (_WheelEffects != null){
			foreach(WheelEffects whE in _WheelEffects){
			whE.allowSkid = skyCarPool[__actualGroup].pool[__actualBodyNr].__carHasSkidTrail;
		}
		}
	}


public void fastSelCarBody (int group, int id){

	// The prefab must carry a TransformPreDefine, whose values set the new body's local pose under
	// the old body's parent.
	replacement = Instantiate(skyCarPool[group].pool[id].car);
	replacement.transform.parent = originalSkyCar.transform.parent;

	defined_transform = replacement.GetComponent<TransformPreDefine> ();
	targetBodyPosition = defined_transform.Position;
	replacement.transform.localPosition = targetBodyPosition;
	// LookRotation holds a forward direction that is turned into a rotation, not Euler angles.
	replacement.transform.localRotation = Quaternion.LookRotation(defined_transform.LookRotation);
	replacement.transform.localScale = defined_transform.Scale;
				
		
				
	replacement.SetActive(true);
	Destroy(originalSkyCar);

				
	// Keeping the new instance as originalSkyCar means the next swap destroys it in turn.
	originalSkyCar = replacement;
				

	
}


	
	
	
		
		
	
	
	
	void unlockBuyedCars(bool actualize){
		unlockBuyedCars_Pool(actualize);

	}

	
	
	
	
	public string buildUnlockedString (){
		// Builds a string such as "Cars:carA:carB:" from the names of available cars, while
		// refreshing the same flags as unlockBuyedCars_Pool.
		unlockedConfigString = "Cars:";
		int intState;
		__unlockedCarsCounter++;
		for (int poolNr = 0; poolNr < skyCarPool.Length; poolNr++) {

			
			intState = PlayerPrefs.GetInt(skyCarPool[poolNr].key);
			bool keyUnlock = false;
			// With a stored value of 5 and minKeyValue 3 the pool is unlocked. A minKeyValue of 0
			// or less unlocks it even when no key is stored.
			if(intState >= skyCarPool[poolNr].minKeyValue){
				keyUnlock = true;
			}
		skyCarPool[poolNr].__unlocked = (keyUnlock || __unlockOverride);
				
			int maxItem = skyCarPool[poolNr].pool.Length;
			int carIntState = 0;
			for (int itemNr = 0; itemNr < maxItem; itemNr++) {
				
				carIntState = PlayerPrefs.GetInt(skyCarPool[poolNr].pool[itemNr].car.name);

				carConfiguration = skyCarPool[poolNr].pool[itemNr].car.GetComponent<CarConfig>();
				
				if((carConfiguration != null) ){
				
				skyCarPool[poolNr].pool[itemNr].__maxSpeed = carConfiguration.maxSpeed;
				skyCarPool[poolNr].pool[itemNr].__maxBoostSpeed = carConfiguration.maxBoostSpeed;
				}
				
				// The first car of the first pool is always available, so the player always has at
				// least one car.
				if(carIntState > 0 || ((itemNr == 0 && poolNr == 0) || __unlockOverride)){
					skyCarPool[poolNr].pool[itemNr].available = true;
					unlockedConfigString = unlockedConfigString + skyCarPool[poolNr].pool[itemNr].car.name + ":";
					__unlockedCarsCounter++;
								

				}else{
					if(keyUnlock){
					}else{
					}
								
				}		
				
			}
			
		}

		PlayerPrefs.SetInt(carCounterKey,__unlockedCarsCounter);

		return unlockedConfigString;
	}
	
	
	

		public void unlockBuyedCars_Pool(bool actualize){
			// The count is rebuilt from zero on every scan and saved under unlockedCars.
			__unlockedCarsCounter = 0;
			int intState;
			for (int poolNr = 0; poolNr < skyCarPool.Length; poolNr++) {
				
				
				intState = PlayerPrefs.GetInt(skyCarPool[poolNr].key);
				bool keyUnlock = false;
				if(intState >= skyCarPool[poolNr].minKeyValue){
					keyUnlock = true;
				}
				skyCarPool[poolNr].__unlocked = (keyUnlock || __unlockOverride);
				int maxItem = skyCarPool[poolNr].pool.Length;
				int carIntState = 0;
				for (int itemNr = 0; itemNr < maxItem; itemNr++) {
					
					carIntState = PlayerPrefs.GetInt(skyCarPool[poolNr].pool[itemNr].car.name);
				carConfiguration = skyCarPool[poolNr].pool[itemNr].car.GetComponent<CarConfig>();
					
				if((carConfiguration != null) ){
						
				skyCarPool[poolNr].pool[itemNr].__maxSpeed = carConfiguration.maxSpeed;
				skyCarPool[poolNr].pool[itemNr].__maxBoostSpeed = carConfiguration.maxBoostSpeed;
				skyCarPool[poolNr].pool[itemNr].__carHasSkidTrail = carConfiguration.hasSkidTrail;
					}
					
					if(carIntState > 0 || ((itemNr == 0 && poolNr == 0) || __unlockOverride )){
						// This scan only ever sets availability and never clears it, so an entry
						// already marked available stays available.
						skyCarPool[poolNr].pool[itemNr].available = true;
						__unlockedCarsCounter++;
						
						
					}else{
						if(keyUnlock){
						}else{
						}
						
					}		
					
					}
				
			}
		PlayerPrefs.SetInt(carCounterKey,__unlockedCarsCounter);
		}










	
	
}
