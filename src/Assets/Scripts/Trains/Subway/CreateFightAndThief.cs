/*
 * Random events: brawls at event points, fights inside the train, and thieves on board. Every
 * instance registers itself in the static list all; the first to wake becomes both fightController
 * and trainFightController and runs the timed checks every checkEverySeconds. Each instance's
 * Update tracks its own brawl through the child count of checkActionGroup, but only
 * trainFightController judges how train fights and thieves end, using door state and
 * StopSettings.IsTrainInAnyStation. The thief flow is a coroutine with a 30 s wait that calls
 * police to nearby event points.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class CreateFightAndThief : MonoBehaviour
{
    public float checkEverySeconds = 180;
    public float chanceFight = 0.01f;
    public float chanceTrainFight = 0.01f;
    public float chanceThief = 0.01f;
    
    public MonoBehaviour spawnHooligans;
    public MonoBehaviour trainHooligans;
    public MonoBehaviour policeTroops;
    public MonoBehaviour spawnThief;
    
    public Transform checkActionGroup;
    public Transform trainActionGroup;
    public Transform trainThiefGroup;
    public PingPong trainDoors;
    public Transform passengers;
    public AudioSource warning;
    public AudioSource success;
    
    public AddSpeed addSpeed;
    /// <summary>
    /// Shared registry of every instance; StartFightSomewhere picks from it, and StartThief sends
    /// police to entries near the train.
    /// </summary>
    [System.NonSerialized]public static CreateFightAndThief [] all;
    public bool inStation = false;
    public bool debugFight = false;
    public bool brawlIsOn = false;
    public bool resolved = false;

    [System.NonSerialized]public static CreateFightAndThief fightController;
    [System.NonSerialized]public static CreateFightAndThief trainFightController;
    public bool debugThief = false;
    public bool debugTrainFight = false;
    [System.NonSerialized]public static bool resolvedThief = false;
    [System.NonSerialized]public static bool resolvedTrainFight = false;
    public float stoppedSince = 0;
    public int slowdownCount = 0;
    /// <summary>
    /// Static, so one train fight exists for all instances, while thiefIsOn is read through
    /// trainFightController.
    /// </summary>
    [System.NonSerialized]public static bool trainFightIsOn = false;
    public bool thiefIsOn = false;
    public bool policeIsThere = false;
    public bool lock_StartThief = false;

    void Awake()
    {
        if (!trainFightController)
        {
            // The random start offset, up to one second, keeps the first check from landing
            // exactly at startup.
            InvokeRepeating("CreateTrainFightOrThief", Random.value, checkEverySeconds);
            trainFightController = this;
        }

        if (!fightController)
        {
            InvokeRepeating("CreateFightClub", Random.value, checkEverySeconds);
            fightController = this;
        }
        
        // Takes the first AddSpeed found under passengers; the thief slowdown check reads its
        // atSpeed.
        addSpeed = passengers.GetComponentInChildren<AddSpeed>();
        var eventArray = (all == null) ? new Array() : new Array(all);
        eventArray.Add(this);
        all = eventArray.ToBuiltin(typeof(CreateFightAndThief)) as CreateFightAndThief[];
    }

    void OnDisable()
    {
        // Turns the component and its object back on every time they are disabled.
        enabled = true;
        gameObject.active = true;
    }

    void TrainIsInStation()
    {
        inStation = true;
    }
    
    void TrainLeftStation()
    {
        if (brawlIsOn && !resolved)
            TextNotify.Queue("07_Schlaegerei", 0, warning, -3);
        inStation = false;
    }
    
    void Update()
    {
        if (debugFight)
        {
            fightController.StartFightSomewhere();
            debugFight = false;
        }
        if (debugThief)
        {
            trainFightController.debugThief = true;
            trainFightController.StartCoroutine(trainFightController.StartThief());
            debugThief = false;
        }
        if (debugTrainFight)
        {
            trainFightController.debugTrainFight = true;
            trainFightController.StartTrainFight();
            debugTrainFight = false;
        }
        
        // A brawl counts as on as long as the action group has any children.
        brawlIsOn = checkActionGroup.childCount > 0;
        //global -> no parent action group
        if (!spawnHooligans.gameObject.active && brawlIsOn) 
        {
            // Inactive children are included, but only direct children of the group are destroyed;
            // destroying a child removes its descendants too.
            var components = checkActionGroup.GetComponentsInChildren(typeof(Transform), true);
            foreach (Transform t in components)
                if (t != checkActionGroup && t.parent == checkActionGroup)
                    Destroy(t.gameObject);
            
            brawlIsOn = false;
        }

        // Only the controller instance judges how train fights and thieves end, so each outcome is
        // queued once.
        if (trainFightController != this) return;
        
        if (trainFightIsOn && !resolvedTrainFight && trainDoors.play)
        {
            TextNotify.Queue("07_Schlaegerei", 1, warning, -5);
            trainFightIsOn = false;
            resolvedTrainFight = true;
        }
        
        // stoppedSince adds up every frame the train stands outside a station during the thief
        // event and is not reset in between, so the 5 s and 10 s notices can add up over several
        // stops; slowdownCount makes each fire once.
        if (thiefIsOn && !resolvedThief && !StopSettings.IsTrainInAnyStation() && addSpeed.atSpeed <= 0)
        {
            stoppedSince += Time.deltaTime;
            if (stoppedSince >= 5f && slowdownCount == 0)
            {
                TextNotify.Queue("03_Dieb", 4, warning, -2);
                slowdownCount++;
            }
            else if (stoppedSince >= 10f && slowdownCount == 1)
            {
                TextNotify.Queue("03_Dieb", 5, warning, -4);
                slowdownCount++;
            }
        }
        
        // Outcome when the doors open in a station: no police gives one message; police with at
        // most one slowdown notice gives the success message; police after both notices gives a
        // third.
        if (thiefIsOn && StopSettings.IsTrainInAnyStation() && !resolvedThief && trainDoors.play)
        {
            if (!policeIsThere)
                TextNotify.Queue("03_Dieb", 3, warning, -6);
            else if (slowdownCount <= 1)
                TextNotify.Queue("03_Dieb", 2, success, 6);
            else
                TextNotify.Queue("03_Dieb", 6, warning, -6);
            resolvedThief = true;
            thiefIsOn = false;
        }
    }
    
    //called from global brawl trigger
    void StartFightSomewhere()
    {
        // Only event points whose parent object is active are candidates; the integer Random.Range
        // never returns its upper bound, so the index is always in range.
        Array list = new Array();
        CreateFightAndThief point;
        foreach (object subj in all)
        {
            point = subj as CreateFightAndThief;
            if (point && point.transform.parent.gameObject.active)
                list.Add(point);
        }
        if (list.length <= 0) return;
        
        point = list[Random.Range(0, list.length)] as CreateFightAndThief;
        point.StartFight();
    }
    
    void StartFight()
    {
        // Nothing starts while another brawl, train fight or thief event, a defect or the other
        // event flag is active, or while the hooligan spawner's object is inactive.
        if (brawlIsOn || BahnAbschleppen.isDefect || Hubsteiger_Unfall.possibleEvent || !spawnHooligans.gameObject.active || trainFightController.thiefIsOn || trainFightIsOn)
            return;
            
        spawnHooligans.enabled = true;
        resolved = false;
        Transform t = transform.parent;
        string s = string.Empty;
        // Builds the ancestor path from the parent up to the root for the log. Example: parent A
        // under Root gives "Root->A->".
        while (t != null)
        {
            s = t.name + "->" + s;
            t = t.parent;
        }
        Debug.Log(Time.time + "->Started Fight: " + s);
    }
    
    void DisbandFight()
    {
        // && binds tighter than ||, so this reads as an unresolved brawl or an unresolved train
        // fight.
        if (brawlIsOn && !resolved || trainFightIsOn && !resolvedTrainFight)
            if (!BahnAbschleppen.isDefect && !Hubsteiger_Unfall.possibleEvent)
                TextNotify.Queue("07_Schlaegerei",3, success, 3);
        // Both the local brawl and the global train fight are marked resolved, whatever was
        // running.
        resolved = true;
        trainFightIsOn = false;
        resolvedTrainFight = true;
        if (transform.parent.gameObject.active)
            policeTroops.enabled = true;
        spawnHooligans.enabled = false;
    }
    
    void StartTrainFight()
    {
        if (trainFightIsOn || thiefIsOn)
            return;
        if (!debugTrainFight)
        {
            NavPlayer[] fighters = passengers.GetComponentsInChildren<NavPlayer>();
            if (fighters.Length <= 0 || StopSettings.IsTrainInAnyStation())
                return;
        }
        else
            debugTrainFight = false;
        
        trainFightIsOn = true;
        resolvedTrainFight = false;
        TextNotify.Queue("07_Schlaegerei", 2, warning, 0);
        trainHooligans.enabled = true;
    }
    
    System.Collections.IEnumerator StartThief()
    {
        // lock_StartThief stays set through the 30 s wait below, so a second start cannot overlap
        // it.
        if (thiefIsOn || trainFightIsOn || lock_StartThief)
            yield break;
        if (!debugThief)
        {
            NavPlayer[] fighters = passengers.GetComponentsInChildren<NavPlayer>();
            if (fighters.Length <= 0 || StopSettings.IsTrainInAnyStation())
                yield break;
        }
        else
            debugThief = false;
        
        lock_StartThief = true;
        thiefIsOn = true;
        resolvedThief = false;
        // Chained assignment: the int 0 is assigned to slowdownCount and then to the float
        // stoppedSince.
        stoppedSince = slowdownCount = 0;
        policeIsThere = false;
        TextNotify.Queue("03_Dieb", 0, success, 0);
        spawnThief.enabled = true;
        yield return new WaitForSeconds(30);
        // When the thief was resolved during the wait, only the lock is released.
        if (!thiefIsOn)
            lock_StartThief = false;
        else
        {
            TextNotify.Queue("03_Dieb", 1, success, 0);
            // Police are sent to every event point within 1500 units of the train action group,
            // and those points are marked resolved.
            foreach (CreateFightAndThief ce in all)
                if (Vector3.Distance(trainActionGroup.position, ce.transform.position) <= 1500)
                {
                    ce.policeTroops.enabled = true;
                    ce.resolved = true;
                }
            policeIsThere = true;
            lock_StartThief = false;
            yield return null;
        }
    }
    
    /// <summary>
    /// Called on the timer on fightController. With chanceFight 0.01 and a check every 180 s, about
    /// one check in a hundred starts a brawl.
    /// </summary>
    void CreateFightClub ()
    {
        PlayerProfile profile = Savegame.GetProfile();
        if (!profile.useEvents || BahnAbschleppen.isDefect || Hubsteiger_Unfall.possibleEvent)
            return;
            
        if (Random.value <= chanceFight)
            StartFightSomewhere();
    }
    
    void CreateTrainFightOrThief()
    {
        if (!enabled || !gameObject.active)
            return;
        PlayerProfile profile = Savegame.GetProfile();
        if (!profile.useEvents || BahnAbschleppen.isDefect || Hubsteiger_Unfall.possibleEvent) return;
        
        // The thief roll happens only when the fight roll fails; with both chances at 0.01, a
        // thief starts on about 0.99 × 0.01 = 0.0099 of the checks.
        if (Random.value <= chanceTrainFight)
            StartTrainFight();
        else if (Random.value <= chanceThief)
            StartCoroutine(StartThief());
    }
}
