/*
 * Stores the answer choices in SD.json in the persistent-data folder. Shortly after start it loads
 * that file into the SaveData component and applies it to the rows. If no file exists, it creates
 * a fresh SaveData child so there is something to save. On quit the current choices are collected
 * and written back. Holding Z and M while pressing O clears every answer and quits, so the next
 * save records all -1 values.
 */
using System.IO;
using UnityEngine;

public class SaveLoad : MonoBehaviour
{
    public static SaveLoad instance;

    private string path;
    public string[] loaded;

    [Header("------ JSON ------")]
    public SaveData saveData;
    private string jsonPath;
    private string jsonPersistentPath;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }

        path = Application.persistentDataPath + "/Data.txt";

        // Reading and writing use the persistent-data folder, which a built player can write to.
        jsonPath = Application.persistentDataPath + Path.AltDirectorySeparatorChar + "SD.json";
        jsonPersistentPath = Application.persistentDataPath + Path.AltDirectorySeparatorChar + "SD.json";
    }

    void Start()
    {
        // The load is delayed so AnswerSheet's Start has generated the rows before saved choices
        // are applied to them.
        Invoke("Load_JSON", 0.1f);
    }

    private void Update()
    {
        if (Input.GetKey(KeyCode.Z) && Input.GetKey(KeyCode.M) && Input.GetKeyDown(KeyCode.O)
            && saveData != null && saveData.choices != null)
        {
            if (AnswerSheet.instance && AnswerSheet.instance.answerThingiesParent != null)
            {
                OneTimeChooser[] chooserThingies = AnswerSheet.instance.answerThingiesParent.GetComponentsInChildren<OneTimeChooser>();
                foreach (OneTimeChooser o in chooserThingies)
                {
                    o.Reset_Choice();
                }
            }

            // Quitting waits briefly after the reset, and OnApplicationQuit then saves the cleared
            // choices.
            Invoke("Inv_Quit", 0.2f);
        }
    }

    void Inv_Quit()
    {
        if (AnswerSheet.instance)
        {
            AnswerSheet.instance.Quit_App();
        }
    }

    void Save_JSON()
    {
        if (saveData != null)
        {
            saveData.Update_Data();

            string json = JsonUtility.ToJson(saveData);
            // StreamWriter replaces any existing content of the file.
            using (StreamWriter newWriter = new StreamWriter(jsonPath))
            {
                newWriter.Write(json);
            }
        }
    }

    void Load_JSON()
    {
        Debug.Log("JSON Path to look for saves at is :\n" + jsonPath);

        if (File.Exists(jsonPath))
        {
            Debug.Log("File Exists! Doing Load_JSON(" + jsonPath + ")");

            using (StreamReader sReader = new StreamReader(jsonPath))
            {
                // This overwrites the fields of the existing component instead of creating a new
                // one, so saveData must already be assigned.
                JsonUtility.FromJsonOverwrite(sReader.ReadToEnd(), saveData);
                saveData.Apply_Data_To_Game();
            }
        }
        else
        {
            Debug.Log("No file exists at " + jsonPath + ", so can't Load_JSON() -- Creating a new SaveData!");

            GameObject newCleanSaveData = new GameObject("NoPreviousFound-Clean_SaveData");
            newCleanSaveData.transform.SetParent(transform);
            SaveData newC = newCleanSaveData.AddComponent<SaveData>();

            if (newC != null)
            {
                // This new component is what Save_JSON later fills and writes on quit.
                saveData = newC;
            }
        }
    }

    private void OnApplicationQuit()
    {
        Save_JSON();
    }
}
