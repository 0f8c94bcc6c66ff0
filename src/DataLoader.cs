/*
 * Loads the spawn table for the current game mode from a text resource and splits it into a block
 * array and an enemy array. Init reads the mode from the DataManager singleton, parses the file
 * and sets ready. getEnemies and getBlocks call Init themselves until it has succeeded, so callers
 * need no particular order. The arrays are static, so every loader shares whatever the last
 * successful parse produced.
 */
using UnityEngine;
using System.Globalization;

public class DataLoader : MonoBehaviour {


    string filename;
    
    static SpawnInfo[] blocks;
    static SpawnInfo[] enemies;
    static SpawnInfo[] regulars;
    static SpawnInfo[] shieldeds;
    static SpawnInfo[] dodgers;

    /// <summary>
    /// Per instance, and it stays false when the resource is missing, so each getter call retries
    /// the load.
    /// </summary>
    bool ready = false;


	// Use this for initialization
	void Awake () {
        Init();
	}

    public void Init()
    {
        if (ready) return;

        int mode = 0;

        if (DataManager.instance != null)
        {
            mode = DataManager.instance.CurrentMode();
        }

        // Mode 0 picks the classic file, and so does a missing DataManager; any other mode picks
        // evolved.
        if (mode == 0)
        {
            filename = "classic";
        } else
        {
            filename = "evolved";
        }

        TextAsset file = (TextAsset)Resources.Load("Waves/" + filename);
        if(file == null)
        {
            Debug.Log("ERROR : File " + filename + " not found");
            return;
        }
        string[] data = file.text.Split('\n'); //Divido en líneas;
        bool firstLine = false;
        
        int counterBlocks = 0;
        int counterEnemies = 0;

        foreach(string str in data)
        {
            string[] datos = str.Split(' ');

            // The first line holds four counts: blocks, then three enemy kinds that are summed
            // into one array size. For example "3 2 1 1" gives 3 block slots and 4 enemy slots,
            // and later rows of each kind must fit within those counts.
            if (!firstLine)
            {
                int tBlocks = int.Parse(datos[0]);
                blocks = new SpawnInfo[tBlocks]; 
                int tRegulars = int.Parse(datos[1]);
                int tShieldeds = int.Parse(datos[2]);
                int tDodgers = int.Parse(datos[3]);
                int tEnemies = tRegulars + tShieldeds + tDodgers;
                Debug.Log("num enemies : " + tEnemies);

                enemies = new SpawnInfo[tEnemies];

                firstLine = true;
            } else {
                // Rows need at least five space-separated fields. Shorter lines, blank ones
                // included, and rows whose first field starts with '/' are skipped. Numbers use
                // the invariant culture, so decimals are written with a dot.
                if (datos.Length >= 5 && datos[0][0] != '/')
                {
                    Debug.Log(str);
                    if (datos[0] == "B")
                    {
                        //Asteroids
                        blocks[counterBlocks] = new SpawnInfo(datos[0][0], float.Parse(datos[1], CultureInfo.InvariantCulture), float.Parse(datos[2], CultureInfo.InvariantCulture), float.Parse(datos[3], CultureInfo.InvariantCulture), float.Parse(datos[4], CultureInfo.InvariantCulture));
                        counterBlocks++;
                    }else
                    {
                        //Enemies
                        Debug.Log("counter enemies : " + counterEnemies);
                        enemies[counterEnemies] = new SpawnInfo(datos[0][0], float.Parse(datos[1], CultureInfo.InvariantCulture), float.Parse(datos[2], CultureInfo.InvariantCulture), float.Parse(datos[3], CultureInfo.InvariantCulture), float.Parse(datos[4], CultureInfo.InvariantCulture));
                        counterEnemies++;
                    }
                }
            }
        }

        ready = true;

    }

    public SpawnInfo[] getEnemies()
    {
        if (!ready) Init();
        return enemies;
    }

    public SpawnInfo[] getBlocks()
    {
        if (!ready) Init();
        return blocks;
    }
}
