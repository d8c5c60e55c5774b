/*
 * Tracks level-unlock progress and stores it in PlayerPrefs. Awake builds five fixed requirement
 * tables, one for each level after GreenHills and one for the special ship. On a first run, Start
 * seeds the level states and counters; on later runs it restores nextToUnlock, picks its table as
 * currentRequirements, and compares stored counters to build currentRequirementStates. Callers
 * then fulfil or clear flags, call UnlockLevel to move the stored chain Shipwreck, SnowyPeaks,
 * IceAge, LandOfFire, None, and read lock states. Level states are strings under the level name
 * plus "State", and counters are ints under requirement names.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Member names double as PlayerPrefs keys through ToString, so renaming one leaves its stored
/// value unreachable.
/// </summary>
public enum UnlockingRequirement { Level, Distance, KegsTotal, MugsTotal, NextToUnlock, MugsSingleRun, KegsSingleRun }
/// <summary>
/// UnlockLevel writes FirstUnlock for a level that has just been unlocked, and GetLevelLockState
/// reports it separately from Unlocked.
/// </summary>
public enum LockState { Unlocked, Locked, FirstUnlock }

public class UnlockingManager : MonoBehaviour {

	/// <summary>
	/// Every Awake overwrites this, so the last instance to wake wins.
	/// </summary>
	internal static UnlockingManager instance;

	/// <summary>
	/// Holds a reference to one of the five tables, not a copy, so writing through it changes that
	/// table.
	/// </summary>
	internal Dictionary<UnlockingRequirement, int> currentRequirements;
	/// <summary>
	/// Has one flag per key of currentRequirements; the Level flag is always set true.
	/// </summary>
	internal Dictionary<UnlockingRequirement, bool> currentRequirementStates;

	internal Dictionary<UnlockingRequirement, int> shipwreckRequirements;
	internal Dictionary<UnlockingRequirement, int> snowyPeaksRequirements;
	internal Dictionary<UnlockingRequirement, int> iceAgeRequirements;
	internal Dictionary<UnlockingRequirement, int> landOfFireRequirements;
	internal Dictionary<UnlockingRequirement, int> specialShipRequirements;

	/// <summary>
	/// None means the four levels are done and the special-ship table applies.
	/// </summary>
	internal Level nextToUnlock;

	void Awake () {
		instance = this;
		SetRequirements();
	}

	void Start () {
		// "FirstTime" is written only at the end of SetFirstTimeLockingParameters, so its absence
		// marks a fresh install.
		if (!PlayerPrefs.HasKey("FirstTime")) {
			SetFirstTimeLockingParameters();
		}
		else{
			SetInitialLockingParameters();
		}
	}

	void SetFirstTimeLockingParameters(){
		SetFirstTimeLevelStates();
		SetFirstTimePickUpItemsCount();
		SetFirstTimeNextToUnlock();
		SetFirstTimeCurrentRequirements();
		// Must follow SetFirstTimeCurrentRequirements, because it iterates the keys of
		// currentRequirements.
		SetFirstTimeUnlockingRequirementStates();
		PlayerPrefs.SetString("FirstTime", "False");
	}

	void SetFirstTimeLevelStates () {
		// GreenHills becomes Unlocked, None gets no state key, and every other level becomes
		// Locked, overwriting earlier values.
		foreach(Level lvl in Enum.GetValues(typeof(Level))){
			LockState state;
			if (lvl == Level.GreenHills){
				state = LockState.Unlocked;
			}
			else{
				if (lvl == Level.None){
					continue;
				}
				else{
					state = LockState.Locked;
				}
			}
			PlayerPrefs.SetString(lvl.ToString() + "State", state.ToString());
		}
	}

	void SetFirstTimePickUpItemsCount(){
		// Creates each counter at 0 only when the key is missing.
		if (!PlayerPrefs.HasKey(UnlockingRequirement.MugsTotal.ToString())){
			PlayerPrefs.SetInt(UnlockingRequirement.MugsTotal.ToString(), 0);
		}
		if (!PlayerPrefs.HasKey(UnlockingRequirement.KegsTotal.ToString())){
			PlayerPrefs.SetInt(UnlockingRequirement.KegsTotal.ToString(), 0);
		}
		if (!PlayerPrefs.HasKey(UnlockingRequirement.MugsSingleRun.ToString())){
			PlayerPrefs.SetInt(UnlockingRequirement.MugsSingleRun.ToString(), 0);
		}
		if (!PlayerPrefs.HasKey(UnlockingRequirement.KegsSingleRun.ToString())){
			PlayerPrefs.SetInt(UnlockingRequirement.KegsSingleRun.ToString(), 0);
		}
	}

	void SetFirstTimeCurrentRequirements(){
		currentRequirements = shipwreckRequirements;
	}

	void SetFirstTimeUnlockingRequirementStates(){
		currentRequirementStates = new Dictionary<UnlockingRequirement, bool>();

		// Zeroes all counters, Distance included, so on a first run every requirement except Level
		// starts false; for Shipwreck that leaves Distance, KegsTotal and MugsTotal false.
		PlayerPrefs.SetInt(UnlockingRequirement.KegsTotal.ToString(), 0);
		PlayerPrefs.SetInt(UnlockingRequirement.MugsTotal.ToString(), 0);
		PlayerPrefs.SetInt(UnlockingRequirement.KegsSingleRun.ToString(), 0);
		PlayerPrefs.SetInt(UnlockingRequirement.MugsSingleRun.ToString(), 0);
		PlayerPrefs.SetInt(UnlockingRequirement.Distance.ToString(), 0);
		foreach(UnlockingRequirement req in currentRequirements.Keys){
			if (req == UnlockingRequirement.Level){
				currentRequirementStates.Add(req, true);
			}
			else{
				currentRequirementStates.Add(req, false);
			}
		}
	}

	void SetFirstTimeNextToUnlock(){
		nextToUnlock = Level.Shipwreck;
		// Also saved to prefs, so the next launch restores Shipwreck through
		// SetInitialNextToUnlock.
		PlayerPrefs.SetString(UnlockingRequirement.NextToUnlock.ToString(), Level.Shipwreck.ToString());
	}

	void SetInitialLockingParameters(){
		// Order matters: the table depends on nextToUnlock, and the states depend on the table.
		SetInitialNextToUnlock();
		SetInitialRequirements();
		SetInitialRequirementStates();
	}

	#region Initializers
	public void SetInitialNextToUnlock(){
		string nextToUnlockString = PlayerPrefs.GetString(UnlockingRequirement.NextToUnlock.ToString());
		// GetString returns "" for a missing key; when nothing matches, nextToUnlock keeps its
		// current value.
		if(nextToUnlockString.Equals(Level.Shipwreck.ToString())){
			this.nextToUnlock = Level.Shipwreck;
		}
		else if(nextToUnlockString.Equals(Level.SnowyPeaks.ToString())){
			this.nextToUnlock = Level.SnowyPeaks;
		}
		else if(nextToUnlockString.Equals(Level.IceAge.ToString())){
			this.nextToUnlock = Level.IceAge;
		}
		else if(nextToUnlockString.Equals(Level.LandOfFire.ToString())){
			this.nextToUnlock = Level.LandOfFire;
		}
		else if(nextToUnlockString.Equals(Level.None.ToString())){
			this.nextToUnlock = Level.None;
		}
	}

	public void SetInitialRequirements(){
		// Any other value, GreenHills for example, leaves currentRequirements unchanged.
		switch (this.nextToUnlock) {
			case Level.Shipwreck:
				this.currentRequirements = this.shipwreckRequirements;
				break;
			case Level.SnowyPeaks:
				this.currentRequirements = this.snowyPeaksRequirements;
				break;
			case Level.IceAge:
				this.currentRequirements = this.iceAgeRequirements;
				break;
			case Level.LandOfFire:
				this.currentRequirements = this.landOfFireRequirements;
				break;
			case Level.None:
				this.currentRequirements = this.specialShipRequirements;
				break;
		}
	}

	internal void SetInitialRequirementStates () {
		this.currentRequirementStates = new Dictionary<UnlockingRequirement, bool>();

		// A requirement is met when its stored counter is at least the threshold. For SnowyPeaks,
		// KegsTotal 3 against 4 is false and 4 is true. A missing key reads as 0.
		foreach(UnlockingRequirement req in this.currentRequirements.Keys){
			switch(req) {
				case UnlockingRequirement.Level:
					this.currentRequirementStates.Add(req, true);
					break;
				case UnlockingRequirement.KegsTotal:
					int kegsTotal = PlayerPrefs.GetInt(UnlockingRequirement.KegsTotal.ToString());
					if (kegsTotal < currentRequirements[req]){
						currentRequirementStates.Add(req, false);
					}
					else{
						currentRequirementStates.Add(req, true);
					}
					break;
				case UnlockingRequirement.MugsTotal:
					int mugsTotal = PlayerPrefs.GetInt(UnlockingRequirement.MugsTotal.ToString());
					if (mugsTotal < currentRequirements[req]){
						currentRequirementStates.Add(req, false);
					}
					else{
						currentRequirementStates.Add(req, true);
					}
					break;
				case UnlockingRequirement.KegsSingleRun:
					int kegsSingleRun = PlayerPrefs.GetInt(UnlockingRequirement.KegsSingleRun.ToString());
					if (kegsSingleRun >= currentRequirements[UnlockingRequirement.KegsSingleRun]){
						currentRequirementStates.Add(req, true);
					}
					else{
						currentRequirementStates.Add(req, false);
					}
					break;
				case UnlockingRequirement.MugsSingleRun:
					int mugsSingleRun = PlayerPrefs.GetInt(UnlockingRequirement.MugsSingleRun.ToString());
					if (mugsSingleRun >= currentRequirements[UnlockingRequirement.MugsSingleRun]){
						currentRequirementStates.Add(req, true);
					}
					else{
						currentRequirementStates.Add(req, false);
					}
					break;
				case UnlockingRequirement.Distance:
					int distance = PlayerPrefs.GetInt(UnlockingRequirement.Distance.ToString());
					if( distance >= currentRequirements[UnlockingRequirement.Distance] ){
						currentRequirementStates.Add(req, true);
					}
					else{
						currentRequirementStates.Add(req, false);
					}
					break;
			}
		}
	}
	#endregion

	#region Modifiers
	internal void FulfillRequirement(UnlockingRequirement requirement){
		// Assigning through the indexer also adds the key if it was absent.
		currentRequirementStates[requirement] = true;
	}

	internal void ClearRequrementsState(){
		// The keys are copied into a list so the loop doesn't write into the dictionary it is
		// enumerating, which the runtime may reject. The Level flag is cleared too.
		foreach(UnlockingRequirement req in new List<UnlockingRequirement>(currentRequirementStates.Keys)){
			currentRequirementStates[req] = false;
		}
	}
	#endregion

	#region Unlockers
	internal void UnlockLevel(){
			// unlock next in prefs, if state locked
		if (PlayerPrefs.GetString(nextToUnlock.ToString() + "State").Equals(LockState.Locked.ToString())){
			PlayerPrefs.SetString(nextToUnlock.ToString() + "State", LockState.FirstUnlock.ToString());
			GoogleAnalytics.Client.SendEventHit("Player Progress", "Level Unlocking", nextToUnlock.ToString(), -1, false);
			// set requirement for next state
			switch(nextToUnlock){
				case Level.Shipwreck:
					PlayerPrefs.SetString(UnlockingRequirement.NextToUnlock.ToString(), Level.SnowyPeaks.ToString());
					break;
				case Level.SnowyPeaks:
					PlayerPrefs.SetString(UnlockingRequirement.NextToUnlock.ToString(), Level.IceAge.ToString());
					break;
				case Level.IceAge:
					PlayerPrefs.SetString(UnlockingRequirement.NextToUnlock.ToString(), Level.LandOfFire.ToString());
					break;
				case Level.LandOfFire:
					PlayerPrefs.SetString(UnlockingRequirement.NextToUnlock.ToString(), Level.None.ToString());
					break;
			}
		}
	}

	internal void UnlockSpecialShip(){
		// Marks FireEater unlocked and stores its name under the "ship" key.
		PlayerPrefs.SetString(Character.FireEater.ToString() + "State", LockState.Unlocked.ToString());
		PlayerPrefs.SetString("ship", Character.FireEater.ToString());
	}
	#endregion

	internal void ClearRequirementPrefs(){
		Array requirements = Enum.GetValues(typeof(UnlockingRequirement));
		foreach(UnlockingRequirement req in requirements){
			// NextToUnlock is skipped because it holds a level name rather than a count; other
			// keys are zeroed only if they already exist.
			if(PlayerPrefs.HasKey(req.ToString()) && req != UnlockingRequirement.NextToUnlock){
				PlayerPrefs.SetInt(req.ToString(), 0);
			}
		}
	}

	/// <summary>
	/// Shipwreck, SnowyPeaks and IceAge count totals across runs, while LandOfFire and the special
	/// ship count within a single run. Level values are never compared, because their state is
	/// always set true.
	/// </summary>
	void SetRequirements () {
		shipwreckRequirements = new Dictionary<UnlockingRequirement, int>();
		shipwreckRequirements.Add(UnlockingRequirement.Level, 0);
		shipwreckRequirements.Add(UnlockingRequirement.Distance, 1500);
		shipwreckRequirements.Add(UnlockingRequirement.KegsTotal, 2);
        shipwreckRequirements.Add(UnlockingRequirement.MugsTotal, 10);

		snowyPeaksRequirements = new Dictionary<UnlockingRequirement, int>();
		snowyPeaksRequirements.Add(UnlockingRequirement.Level, 1);
		snowyPeaksRequirements.Add(UnlockingRequirement.Distance, 2500);
		snowyPeaksRequirements.Add(UnlockingRequirement.KegsTotal, 4);
        snowyPeaksRequirements.Add(UnlockingRequirement.MugsTotal, 20);

		iceAgeRequirements = new Dictionary<UnlockingRequirement, int>();
		iceAgeRequirements.Add(UnlockingRequirement.Level, 2);
		iceAgeRequirements.Add(UnlockingRequirement.Distance, 4000);
		iceAgeRequirements.Add(UnlockingRequirement.KegsTotal, 8);
        iceAgeRequirements.Add(UnlockingRequirement.MugsTotal, 30);

		landOfFireRequirements = new Dictionary<UnlockingRequirement, int>();
		landOfFireRequirements.Add(UnlockingRequirement.Level, 3);
		landOfFireRequirements.Add(UnlockingRequirement.Distance, 6000);
		landOfFireRequirements.Add(UnlockingRequirement.KegsSingleRun, 10);
		landOfFireRequirements.Add(UnlockingRequirement.MugsSingleRun, 40);

		specialShipRequirements = new Dictionary<UnlockingRequirement, int>();
		specialShipRequirements.Add(UnlockingRequirement.Level, 4);
		specialShipRequirements.Add(UnlockingRequirement.Distance, 8500);
		specialShipRequirements.Add(UnlockingRequirement.KegsSingleRun, 15);
		specialShipRequirements.Add(UnlockingRequirement.MugsSingleRun, 50);
	}

	internal LockState GetLevelLockState(Level level){
        string stateString = PlayerPrefs.GetString(level.ToString() + "State");
        if (stateString.Equals(LockState.Locked.ToString())) return LockState.Locked;
        if (stateString.Equals(LockState.FirstUnlock.ToString())) return LockState.FirstUnlock;
        if (stateString.Equals(LockState.Unlocked.ToString())) return LockState.Unlocked;
		// Any unrecognised or missing value falls back to Locked; for example, a level that was
		// never written reads "".
		return LockState.Locked;
	}
}
