/*
 * Keeps one persistent record of game progress: a time and a flag byte per level name, the names
 * of unlocked secrets, in-memory stat counters and achievement flags. The level and secret setters
 * raise fileSaveRequired. CheckAndSaveToFile writes a length-prefixed binary file under
 * Application.persistentDataPath only while that flag is set. LoadFromFile runs from Awake and
 * refuses to run while unsaved changes exist. Stat counters change only while isStatsValid is
 * true, and the achievement and store calls return early when steaming is false. WorkingPlatform
 * lists target platforms.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SteamManager : MonoBehaviour
{
	/// <summary>
	/// The first instance to be enabled; a later copy destroys itself in Awake.
	/// </summary>
	private static SteamManager sharedInstance;

	// =============================================================================================
	//	current statistics
	// =============================================================================================
	private bool isStatsValid = false;
    /// <summary>
    /// Raised by every level and secret setter and cleared only by SaveToFile; it gates both
    /// CheckAndSaveToFile and LoadFromFile.
    /// </summary>
    private bool fileSaveRequired = false;
	private Dictionary<string, bool> achievements;
	private List<string> achievementsList;

	public bool steaming = false;

	public string leaderboardText;
	public int currentLB;
	public int rank = -1;
	public int wr = -1;
	private int lbSize = 15;

    /// <summary>
    /// Keyed by level name; GetLevelTimeForLevel returns 999999 for names absent here.
    /// </summary>
    private Dictionary<string, uint> levelsTimes;
    /// <summary>
    /// SaveToFile writes a flag byte only for names that are also in levelsTimes.
    /// </summary>
    private Dictionary<string, byte> levelsData;
    private string saveFileName = "savefile.txt";
    private List<string> secretsUnlocked;

    private Dictionary<string, uint> worldRecords;

	private int totalShotsFired = 0;
    private int totalShotsLanded = 0;
    private int totalAttempts = 0;
    private int totalWins = 0;
    private int totalHardParries = 0;
    private int secretsCount = 0;
    /// <summary>
    /// Five slots each, filled in argument order by SetWorldStats and SetWorldStars.
    /// </summary>
    private int[] worldStats;
    private int[] worldStars;

	bool initialized = false;
	/// <summary>
	/// Needs an enabled instance, since sharedInstance stays null until the first OnEnable.
	/// </summary>
	public static bool Initialized
	{
		get
		{
			return sharedInstance.initialized;
		}
	}

	/// <summary>
	/// Awake runs before OnEnable on the same object. The first instance therefore sees null here
	/// and registers itself in OnEnable, while a later duplicate finds the field set and destroys
	/// itself.
	/// </summary>
	private void Awake()
	{
		if( sharedInstance != null)
		{
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject);

		if(steaming == false){
			Debug.LogError("Steam DISABLED!");
		}

		achievements = new Dictionary<string, bool>();
        achievements.Add("ACH_CITY", false);
        achievements.Add("ACH_VILLAGE", false);
        achievements.Add("ACH_FOREST", false);
        achievements.Add("ACH_SWAMP", false);
        achievements.Add("ACH_MOUNTAINS", false);
        achievements.Add("ACH_GUNPART", false);
        achievements.Add("ACH_SECRETS", false);
        achievements.Add("ACH_PEARLDAGGER", false);
        achievements.Add("ACH_HUNGRY", false);
        achievements.Add("ACH_DRINK", false);
        achievements.Add("ACH_GRAVES", false);
        achievements.Add("ACH_VISIT", false);
        achievements.Add("ACH_OBTUSE", false);
        achievements.Add("ACH_HARAKIRI", false);

        worldStats = new int[5];
        worldStars = new int[5];
		
		// Copies the 14 keys above; Dictionary.Add throws if a key is repeated.
		achievementsList = new List<string>(achievements.Keys);
		worldRecords = new Dictionary<string, uint>();

        levelsTimes = new Dictionary<string, uint>();
        levelsData = new Dictionary<string, byte>();
        secretsUnlocked = new List<string>();
        // Seeds one level as recorded with time 1 and flags 0x07; a saved entry with the same name
        // overwrites both values.
        levelsTimes["tolovelyplanet"] = 1;
        levelsData["tolovelyplanet"] = 0x07;

        // Must run last, because loading fills secretsUnlocked and both level dictionaries created
        // above.
        LoadFromFile();
	}

	private void OnEnable()
	{
		if (sharedInstance == null)
		{
			sharedInstance = this;
		}

		// With initialized false, steaming is cleared, so the Steam-gated methods return at once.
		if(!initialized){
			steaming = false;
			return;
		}

	}

	private void OnDestroy()
	{
	}

	private void FixedUpdate()
	{
	}

	public void StoreStats()
	{
		if(steaming == false){
			return;
		}
	}

	public void UnlockAchievement(string a){
		if(steaming == false){
			return;
		}

		// Returns early for a known achievement that is already unlocked while stats are valid.
		if (
			achievements.ContainsKey(a)
			&& isStatsValid //check if valid
			&& achievements[a] == true)
		{
			return;
		}

	}

	public void IncrementTotalShotsFired(){
		// While isStatsValid is false the increment is dropped, not queued.
		if(!isStatsValid){
			return;
		}
		totalShotsFired++;
	}
	public void SetWorldStats(int a, int b, int c, int d, int e){
		worldStats[0] = a;
		worldStats[1] = b;
		worldStats[2] = c;
		worldStats[3] = d;
		worldStats[4] = e;
	}
    public void SetWorldStars(int a, int b, int c, int d, int e) {
        worldStars[0] = a;
        worldStars[1] = b;
        worldStars[2] = c;
        worldStars[3] = d;
        worldStars[4] = e;
    }
    public void IncrementTotalShotsLanded() {
        if (!isStatsValid) {
            return;
        }
        totalShotsLanded++;
    }
    public void IncrementTotalAttempts() {
        if (!isStatsValid) {
            return;
        }
        totalAttempts++;
    }
    public void IncrementTotalWins() {
        if (!isStatsValid) {
            return;
        }
        totalWins++;
    }
    public void IncrementTotalHardParries() {
        if (!isStatsValid) {
            return;
        }
        totalHardParries++;
    }

    public int GetSecretsCount() {
        return secretsCount;
    }
    public void SetSecretsCount(int secc) {
        if (!isStatsValid) {
            return;
        }
        secretsCount = secc;
    }
	/// <summary>
	/// Does nothing if no setter has run since the last save.
	/// </summary>
	public void CheckAndSaveToFile() {
		if (fileSaveRequired) {
			SaveToFile ();
		}
	}
    /// <summary>
    /// The layout is the string "$LPSAVEV1", then for each level its name, a UInt32 time and a flag
    /// byte, then "$SECRETS", each secret name, and "$END". BinaryWriter writes every string with a
    /// length prefix.
    /// </summary>
    public void SaveToFile() {
        using (System.IO.MemoryStream m = new System.IO.MemoryStream()) {
            using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(m)) {
                writer.Write("$LPSAVEV1");
                foreach (KeyValuePair<string, uint> item in levelsTimes) {   // item.Key is levelname
                    writer.Write(item.Key);
                    writer.Write(item.Value);
                    writer.Write((byte)GetLevelDataForLevel(item.Key));
                }
                writer.Write("$SECRETS");
                foreach (string secr in secretsUnlocked) {
                    writer.Write(secr);
                }
                writer.Write("$END");
                // Close flushes into m before ToArray, which MemoryStream still allows after it is
                // closed.
                writer.Close();
            }

            byte[] bytes = m.ToArray();
            Debug.Log("Saving bytes to Local File : " + bytes.Length);
            System.IO.File.WriteAllBytes(Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + saveFileName, bytes);
            fileSaveRequired = false;
        }
    }

    /// <summary>
    /// Secrets are cleared and rebuilt from the file, but level entries are merged: a name missing
    /// from the file keeps its in-memory time and flags.
    /// </summary>
    public void LoadFromFile() {
		if (fileSaveRequired) {
			Debug.Log ("Cannot load data since new data needs to be saved!");
			return;
		}
        // Cleared even when no file exists, so a missing file leaves no secrets.
        secretsUnlocked.Clear();

        if (!System.IO.File.Exists(Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + saveFileName)) {
            return;
        }

        byte[] recieveBuffer = System.IO.File.ReadAllBytes(Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + saveFileName);
        Debug.Log("Loading bytes from Local Storage : " + recieveBuffer.Length);

        using (System.IO.MemoryStream m = new System.IO.MemoryStream(recieveBuffer)) {
            using (System.IO.BinaryReader reader = new System.IO.BinaryReader(m)) {
                try {
                    string lvln = reader.ReadString();
                    // A wrong header leaves the secrets empty and the levels unchanged.
                    if (lvln != "$LPSAVEV1") {
                        return;
                    }
                    lvln = reader.ReadString();
                    // For example, the sequence "a", 12, 3, "$SECRETS" stores time 12 and flags 3
                    // for "a" and then moves on to the secrets.
                    while(lvln != "$SECRETS") {
                        levelsTimes[lvln] = reader.ReadUInt32();
                        levelsData[lvln] = reader.ReadByte();
                        lvln = reader.ReadString();
                    }
                    lvln = reader.ReadString();
                    while (lvln != "$END") {
                        secretsUnlocked.Add(lvln);
                        lvln = reader.ReadString();
                    }

                }
                catch (System.IO.EndOfStreamException e) {
                    // A truncated file ends up here, and the entries read before the cut are kept.
                    Debug.Log("Error reading file : " + e);
                }
            }
        }
    }

    private void OnApplicationQuit() {
	}

    /// <summary>
    /// The cast keeps only the low 8 bits, so 0x107 is stored as 0x07.
    /// </summary>
    public void SetLevelDataForLevel(string s, int data) {
        levelsData[s] = (byte)data;
        fileSaveRequired = true;
    }

    /// <summary>
    /// Returns true only for a new name; a duplicate leaves both the list and the save flag
    /// unchanged.
    /// </summary>
    public bool SetSecretUnlocked(string s) {
        if (!secretsUnlocked.Exists(x => x == s)) {
            secretsUnlocked.Add(s);
            fileSaveRequired = true;
            return true;
        }
        return false;
    }

    public void SetLevelTimeForLevel(string s, uint time) {
        levelsTimes[s] = time;
        fileSaveRequired = true;
    }

    public int GetLevelDataForLevel(string s) {
        if (levelsData.ContainsKey(s)) {
            return levelsData[s];
        }
        return 0x00;
    }

    public bool GetSecretUnlocked(string s) {
        return secretsUnlocked.Exists(x => x == s);
    }

    /// <summary>
    /// 999999 marks a level with no recorded time.
    /// </summary>
    public  UInt32 GetLevelTimeForLevel(string s) {
        if (levelsTimes.ContainsKey(s)) {
            return levelsTimes[s];
        }
        return 999999;
    }

    public UInt32 GetWorldRecordForLevel(string s) {
        if (worldRecords.ContainsKey(s)) {
            return worldRecords[s];
        }
        return 999999;
    }

}

public enum WorkingPlatform
{
	PC,
	X360,
	XONE,
	PS3,
	PS4,
    FIRETV,
    Steam,
    platWin,
    platEditor,
}
