/*
 * Keeps one SaveGame record in memory for the whole app and reads and writes it on disk with
 * BinaryFormatter. The first DataManager to wake becomes the static instance and survives scene
 * loads. It starts from a default SaveGame and then overwrites it from disk if a save file exists,
 * while later copies destroy themselves. The other methods only read or change the in-memory
 * record, so changes reach disk only when Save is called. Loading goes through a binder that
 * limits which types the file may name.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class DataManager : MonoBehaviour
{
    // Garantiza que sólo es un objeto, singleton y pattern
    public static DataManager instance = null;
    /// <summary>
    /// Static, so Save and Load need no instance; it stays null until the first Awake runs.
    /// </summary>
    static SaveGame savedGame;

    void Awake()
    {



        //Verifica que sólo tenemos una instancia en la aplicación
        if (instance == null)
        {
            MonoBehaviour.print("First data manager, instance activated ");
            DontDestroyOnLoad(gameObject);
            // The default is created before Load so that a missing save file still leaves a usable
            // record.
            savedGame = new SaveGame(); // Por defecto
            instance = this;
            Load(); // Cargamos el juego
        }
        else if (instance != this)
        { // Cualquier otro manager posterior
            Destroy(gameObject);
            MonoBehaviour.print("Duplicate data manager self-destructing!");
        }
    }

    public static void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/starLoopData.gd");
        Debug.Log("Saving data : " + Application.persistentDataPath + "/starLoopData.gd");
        bf.Serialize(file, savedGame);
        file.Close();
        Debug.Log("Data saved :" + savedGame);
    }

    /*
     * Carga los datos guardados anteriormente en memoria
     */
    public static void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/starLoopData.gd"))
        {
            Debug.Log("Loading previous data : " + Application.persistentDataPath + "/starLoopData.gd");
            BinaryFormatter bf = new BinaryFormatter();
            // With this binder, Deserialize throws SerializationException on any type outside the
            // allowed set instead of resolving whatever the file names.
            bf.Binder = new SaveGameBinder();
            using FileStream file = File.Open(Application.persistentDataPath + "/starLoopData.gd", FileMode.Open); // Abriendo el fichero
            // Replaces the in-memory record as a whole, so values changed since the last Save are
            // lost.
            savedGame = (SaveGame)bf.Deserialize(file);
            Debug.Log("Data loaded :" + savedGame);
            file.Close();
        }
    }

    /*
     * Actualiza los datos nuevos en memoria
     */
    public void UpdateData(int newScore, int newCoins, int newEnemies, int newBlocks)
    {
        savedGame.lastScore = newScore;
        // The record flag is recomputed on every call and is set only when the new value is
        // strictly higher. With topScore 100, a score of 150 sets it and raises the top to 150,
        // while another 100 leaves it false.
        savedGame.newRecordScore = false;
        if (savedGame.lastScore > savedGame.topScore)
        {
            savedGame.newRecordScore = true;
            savedGame.topScore = savedGame.lastScore;
        }


        savedGame.lastCoins = newCoins;
        savedGame.newRecordCoins = false;
        if (savedGame.lastCoins > savedGame.topCoins)
        {
            savedGame.newRecordCoins = true;
            savedGame.topCoins = savedGame.lastCoins;
        }
        
        // lastCoins holds a single run, but numCoins and the totals below accumulate across runs.
        savedGame.numCoins += newCoins;

        savedGame.numEnemies += newEnemies;
        savedGame.numAsteroids += newBlocks;
    }

    public void UpdateMoreData( int numAccEnemies, int numItems, int numExtraItems, int numFireVsFire, int numShieldBlows)
    {
        // Each argument is added rather than stored, so callers pass counts for one run.
        savedGame.numAccEnemies += numAccEnemies;
        savedGame.numItems += numItems;
        savedGame.numExtraItems += numExtraItems;

        savedGame.numFireVsFire += numFireVsFire;
        savedGame.numShieldBlows += numShieldBlows;
    }

    

    // TOP ***************************************

    public int TopScoreRaw()
    {
        return savedGame.topScore;
    }

    public bool isRecordScore()
    {
        return savedGame.newRecordScore;
    }

    public int TopCoinsRaw()
    {
        return savedGame.topCoins;
    }

    public bool isRecordCoins()
    {
        return savedGame.newRecordCoins;
    }

    public string TopScore()
    {
        // The "#,0" format groups thousands with the current culture's separator; for example
        // 1234567 becomes "1,234,567" under an English culture.
        return savedGame.topScore.ToString("#,0");
    }


    /************ TOTAL ********/

    public int TotalCoins()
    {
        return savedGame.numCoins;
    }

    public int TotalEnemies()
    {
        return savedGame.numEnemies;
    }

    public int TotalBlocks()
    {
        return savedGame.numAsteroids;
    }

    public int TotalAccidentalEnemies()
    {
        return savedGame.numAccEnemies;
    }

    public int TotalNumItems()
    {
        return savedGame.numItems;
    }

    public int TotalNumExtraItems()
    {
        return savedGame.numExtraItems;
    }

    public int TotalNumFireVsFire()
    {
        return savedGame.numFireVsFire;
    }

    public int TotalNumShieldBlows()
    {
        return savedGame.numShieldBlows;
    }

    public int TutorialStep()
    {
        return savedGame.tutorial;
    }

    public void SetTutorialStep(int step)
    {
        // Changes memory only; TutorialManager stores 1 and 2 here, and Save must run for the
        // value to persist.
        savedGame.tutorial = step;
    }

    /********** FOR MISCELLANEOUS ************/

    public void NewMode(int newMode)
    {
        savedGame.currentMode = newMode;
        Debug.Log("New Mode :" + savedGame.currentMode);
    }

    public int CurrentMode()
    {
        return savedGame.currentMode;
    }

    public void NewShip(int newShip)
    {
        savedGame.currentShip = newShip;
        Debug.Log("SET SHIP :" + savedGame.currentShip);
    }

    public int CurrentShip()
    {
        Debug.Log("GET SHIP :" + savedGame.currentShip);
        return savedGame.currentShip;
    }

    public void NewWave(int newWave)
    {
        savedGame.currentWave = newWave;
        Debug.Log("New Wave :" + savedGame.currentWave);
    }

    public int CurrentWave()
    {
        return savedGame.currentWave;
    }

    public void NewTrack(int newTrack)
    {
        savedGame.currentTrack = newTrack;
        Debug.Log("New Track :" + savedGame.currentTrack);
    }

    public int CurrentTrack()
    {
        return savedGame.currentTrack;
    }

    // Only lets the save file's own types through deserialization
    sealed class SaveGameBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Builds an assembly-qualified name and resolves it. An unknown name and a disallowed
            // type both end deserialization with an exception instead of returning a substitute.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
            {
                throw new SerializationException("Unexpected type in save data: " + typeName);
            }
            return type;
        }

        static bool IsAllowed(Type type)
        {
            // Arrays are checked by their element type and generic types by every type argument,
            // recursively. So List<SaveGame[]> passes, while a generic from any other namespace
            // fails.
            if (type.IsArray) return IsAllowed(type.GetElementType());
            if (type.IsGenericType)
            {
                if (type.Namespace != "System.Collections.Generic") return false;
                foreach (Type arg in type.GetGenericArguments())
                {
                    if (!IsAllowed(arg)) return false;
                }
                return true;
            }
            // Leaf types allowed are primitives, enums, string, DateTime and any type from the
            // assembly that defines SaveGame.
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime)
                || type.Assembly == typeof(SaveGame).Assembly;
        }
    }
}
