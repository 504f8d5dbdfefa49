/*
 * A station stop zone: when an object carrying AddSpeed (the train) enters the trigger, it
 * snapshots the passengers, awards a point, saves the spline position, turns on the stop camera
 * and screen, and broadcasts station messages to itself and its children. OnTriggerStay keeps the
 * in-station flags set and stores the train's AddSpeed. Once a second, ControlPassengers uses that
 * AddSpeed and the door animation state to switch animations on the local people and passengers.
 * Every station adds itself to the static allStations list, which IsTrainInAnyStation scans.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;


[System.Serializable]
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Collider))]
public class StopSettings : MonoBehaviour
{
    /// <summary>
    /// Only stored here; SetPossibleStop and ControlPassengers read the passengers and localPeople
    /// children, not the spline.
    /// </summary>
    public CRSpline spline;
    public bool trainIsInStation = false;
    public Camera stopCamera;
    public Fade screenToShow;
    public PingPong trainDoors;
    public GameObject localPeople;
    public GameObject passengers;
    /// <summary>
    /// Chance per passenger, from 0 to 1, that a normal passenger not from this homebase leaves
    /// when the doors open; 0.7 lets about seven in ten out.
    /// </summary>
    public float getOutChance = 0.7f;

    // default values >> override them in editor!
    public string homebase = "untitled";
    public AnimationClip waitForTrain;
    public AnimationClip boardTrain;
    public AnimationClip leaveTrain;
    public AnimationClip fightInTrain;
    public string normalPassengerTag = "Untagged";
    public string fighterTag = "Follower";
    public string thiefTag = "Follower_Dieb";
    public NavPlayerArea[] areasToSet;
    public AudioSource warning;
    
    /// <summary>
    /// Spline parameter set through NextToSpline; it is written to the profile as lastSplinePos
    /// each time the train enters.
    /// </summary>
    public float splinePos = 0;
    public bool throwOutAllPassengers = false;
    /// <summary>
    /// Time.time of the last entry; it is set to 0 on exit, and -1 means no entry has happened yet.
    /// </summary>
    public float enterTimestamp = -1;
    public float exitTimestamp = -1;
    /// <summary>
    /// Shared by all stations; each Awake appends one entry, so the list grows with every station
    /// instance.
    /// </summary>
    [System.NonSerialized]public static StopSettings[] allStations;
    public     NavPlayer[] passengerManifest;
    public AddSpeed addSpeed;
    /// <summary>
    /// -1 means the stop timer in ControlPassengers is not running; otherwise it holds the
    /// Time.time when the stopped train was first seen.
    /// </summary>
    public float stoppedTimestamp = -1;
    public bool showedDoorNotice = false;
    public bool openedDoorsAtLeastOnce = false;

    void Awake()
    {
        // A trigger collider on a kinematic body reports overlaps with the train without pushing
        // it physically.
        GetComponent<Collider>().isTrigger = GetComponent<Rigidbody>().isKinematic = true;
        stopCamera.enabled = false;
        // Lower-cased once here, so that the homebase comparisons in SetupPassenger and
        // ControlPassengers use the same form.
        homebase = homebase.ToLower ();
        
        // The first ControlPassengers run happens immediately and the next ones follow every
        // second; each run returns early until a train is in the station.
        InvokeRepeating("ControlPassengers", 0, 1);
        
        // Built-in arrays cannot grow, so the list is copied into a UnityScript Array, this
        // station is appended, and the result is converted back.
        var stationArray = (allStations == null) ? new Array() : new Array(allStations);
        stationArray.Add(this);
        allStations = stationArray.ToBuiltin(typeof(StopSettings)) as StopSettings[];
    }

    void NextToSpline(float p)
    {
        splinePos = p;
    }
	
	void OnTriggerEnter(Collider other)
	{
        // The passenger is set up before the stop check, so a NavPlayer entering the zone gets its
        // homebase whether or not it is the train.
        SetupPassenger(other);
        SetPossibleStop(other.gameObject, true);
	}
	
	void OnTriggerExit(Collider other)
	{
		SetPossibleStop(other.gameObject, false);
	}

    /// <summary>
    /// Only a NavPlayer with an empty homebase and the normal tag is claimed, so the first station
    /// it overlaps assigns its homebase and areas, and later stations leave it alone.
    /// </summary>
    void SetupPassenger(Collider other)
    {
        NavPlayer np = other.GetComponent<NavPlayer>();
        if (np && np.navigation.homebase == string.Empty && np.tag == normalPassengerTag)
        {
            np.navigation.homebase = homebase;
            np.areas = areasToSet;
            np.AddAreasAndLocations();
        }
    }
    
    public static bool IsTrainInAnyStation()
    {
        // The unity null check skips stations that were destroyed after they registered
        // themselves.
        foreach (var station in allStations)
        {
            if (station && station.trainIsInStation)
                return true;
        }
        return false;
    }
    
    /// <summary>
    /// Runs on entry and exit for every collider, but acts only on objects carrying AddSpeed.
    /// </summary>
    void SetPossibleStop(GameObject on, bool setStop)
    {
        AddSpeed addSpeed = on.GetComponent<AddSpeed>();
        if (!addSpeed)
            return;
        
        if (setStop)
        {
            // This manifest of who is on board at arrival is what ControlPassengers uses when the
            // doors first open.
            passengerManifest = passengers.GetComponentsInChildren<NavPlayer>();
            
            stoppedTimestamp = -1;
            showedDoorNotice = false;
            openedDoorsAtLeastOnce = false;
            Savegame.AddPoints(1);
            PlayerProfile savegame = Savegame.GetProfile();
            savegame.lastSplinePos = splinePos;
            Savegame.GetSavegame().SavePlayerProfiles();
             
            enterTimestamp = Time.time;
            exitTimestamp = 0;
        }
        else
        {
            // Example: entering at 100 s and leaving at 118 s gives a stay of 18, which reaches
            // the 15 s limit, so the warning is queued when the doors never opened and input was
            // not locked.
            float stay = Mathf.Abs(Time.time - enterTimestamp);
            exitTimestamp = Time.time;
            enterTimestamp = 0;
            if (!openedDoorsAtLeastOnce && !addSpeed.lockInput && stay >= 15)
                TextNotify.Queue ("00_Passagiere", 1, warning, -1);
            stoppedTimestamp = -1;
        }
        
        // The camera, the screen and the flag all follow setStop, so they are switched on at entry
        // and off at exit.
        stopCamera.enabled = screenToShow.show = setStop;
        trainIsInStation = setStop;
        if (trainIsInStation)
            BroadcastMessage("Cycle");
        BroadcastMessage(trainIsInStation ? "TrainIsInStation" : "TrainLeftStation");
    }

    /// <summary>
    /// Runs every physics step while the train overlaps, so the flags stay true and addSpeed points
    /// at the current train.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        AddSpeed addSpeed = other.GetComponent<AddSpeed>();
        if (!addSpeed)
            return;
        
        this.addSpeed = addSpeed;
        stopCamera.enabled = screenToShow.show = true;
        trainIsInStation = true;
    }

    void ControlPassengers()
    {
        // addSpeed is only set by OnTriggerStay, so nothing happens before a train has stayed in
        // the zone at least once.
        if (!trainIsInStation || !addSpeed)
            return;
            
        //ShowText
        if (!openedDoorsAtLeastOnce && !showedDoorNotice && addSpeed.atSpeed <= 0 && !addSpeed.lockInput)
        {
            // The timer starts at the first tick with the train stopped. Example: stopped at 50 s,
            // the notice comes at the tick at or after 70 s, and showedDoorNotice keeps it to once
            // per stop.
            if (stoppedTimestamp < 0)
                stoppedTimestamp = Time.time;
            
            if (Time.time - stoppedTimestamp >= 20)
            {
                if (!trainDoors.play)
                    TextNotify.Queue ("00_Passagiere", 0, warning, -1);
                showedDoorNotice = true;
            }
        }
        
        NavPlayer[] localPersons = localPeople.GetComponentsInChildren<NavPlayer>();
        // trainDoors.play is read as "doors open".
        if (trainDoors.play)
        {
            // The point is given only on the first opening during this stop; the flag is reset at
            // the next entry.
            if (!openedDoorsAtLeastOnce)
                Savegame.AddPoints(1);
            openedDoorsAtLeastOnce = true;
            
            //Normal Passenger replace waiting Animation with boarding train animation
            foreach (var person in localPersons)
                if (person && person.GetPlayingAnimationName() == waitForTrain.name)
                    person.PlayAnimation(boardTrain);

            // The manifest is cleared after one pass, so the leave and fight animations are chosen
            // once per door opening; it is taken again while the doors are closed.
            if (passengerManifest != null)
            {
                if (!throwOutAllPassengers)
                {
                    foreach (var passenger in passengerManifest)
                        if (passenger && passenger.navigation.homebase != homebase && passenger.tag == normalPassengerTag && Random.value <= getOutChance)
                            passenger.PlayAnimation(leaveTrain);
                }
                else
                {
                    foreach (var person in passengerManifest)
                        person.PlayAnimation(leaveTrain);
                }
                
                foreach (var fighter in passengerManifest)
                    if (fighter && fighter.tag == fighterTag)
                        fighter.PlayAnimation(fightInTrain);
                foreach (var thief in passengerManifest)
                    if (thief && thief.tag == thiefTag)
                        thief.PlayAnimation(fightInTrain);

                passengerManifest = null;
            }
        }
        else
        {
            // While the doors are closed, the manifest is refreshed on every tick and each
            // passenger's travel is aborted; anyone still playing the boarding animation goes back
            // to waiting.
            passengerManifest = passengers.GetComponentsInChildren<NavPlayer>();
            foreach (var passenger in passengerManifest)
            {
                passenger.navigation.AbortTraveling();
            }
            foreach (var person in localPersons)
                if (person && person.GetPlayingAnimationName() == boardTrain.name)
                    person.PlayAnimation(waitForTrain);
        }
    }
}
