using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The start, doing Unity's part: builds the scene the scripts expect and plays frames from typed
/// lines ("3 B" clicks option B of row 3, "Z M O" holds Z and M and presses O, "quit").
/// </summary>
public static class Example
{
    public static void Main()
    {
        Application.persistentDataPath = Environment.CurrentDirectory;
        Build();
        // The first frames start the scene and run the delayed load.
        bool playing = PlayerLoop.Play();
        Console.WriteLine(Sheet());
        while (playing)
        {
            playing = Type(Console.ReadLine() ?? "quit");
            Console.WriteLine(Sheet());
        }
    }

    /// <summary>Builds the scene, with the row prefab kept out of it, and begins playing it.</summary>
    public static GameObject Build()
    {
        GameObject prefab = new GameObject("AnswerThingy"), title = new GameObject("Text AnswerThingy Title");
        title.AddComponent<TextMeshProUGUI>();
        title.transform.SetParent(prefab.transform);
        foreach (char letter in "ABCD")
        {
            GameObject option = new GameObject(letter.ToString());
            option.AddComponent<Button>();
            option.transform.SetParent(prefab.transform);
        }
        prefab.AddComponent<OneTimeChooser>();

        GameObject scene = new GameObject("Scene"), content = new GameObject("Content"), data = new GameObject("SaveData");
        content.transform.SetParent(scene.transform);
        data.transform.SetParent(scene.transform);
        AnswerSheet sheet = scene.AddComponent<AnswerSheet>();
        sheet.answerThingyPrefab = prefab;
        sheet.answerThingiesParent = content.transform;
        sheet.resizeable = (RectTransform)content.transform;
        scene.AddComponent<SaveLoad>().saveData = data.AddComponent<SaveData>();
        PlayerLoop.Begin(scene);
        return scene;
    }

    /// <summary>Acts on a typed line, then plays; false once the program has quit.</summary>
    public static bool Type(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words is ["quit"])
        {
            AnswerSheet.instance.Quit_App();
        }
        else if (words is [string number, string letter] && int.TryParse(number, out int row))
        {
            // Only an interactable option answers, calling its row's On Click with itself.
            Transform thingy = AnswerSheet.instance.answerThingiesParent.Find("AnswerThingy_" + (row - 1));
            Button option = thingy?.Find(letter)?.GetComponent<Button>();
            if (option && option.interactable)
            {
                thingy.GetComponent<OneTimeChooser>().Options_Chosen(option);
            }
        }
        else if (words.Length > 0 && words.All(w => Enum.IsDefined(typeof(KeyCode), w)))
        {
            // The last key is pressed, the ones before it held.
            KeyCode[] keys = words.Select(Enum.Parse<KeyCode>).ToArray();
            Input.held.UnionWith(keys[..^1]);
            Input.pressed.Add(keys[^1]);
        }
        return PlayerLoop.Play();
    }

    /// <summary>The sheet on one line: each row's title and chosen letter, '-' where none.</summary>
    public static string Sheet() => string.Join(" ", AnswerSheet.instance.answerThingiesParent.GetComponentsInChildren<OneTimeChooser>()
        .Select(o => o.transform.Find("Text AnswerThingy Title").GetComponent<TextMeshProUGUI>().text + (o.choiceMade < 0 ? "-" : o.buttons[o.choiceMade].name)));
}
