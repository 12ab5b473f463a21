/*
 * Tests run the program the way a user would. The constructor resets the scripts' static
 * instances, points persistent data at an empty temporary folder and builds the example scene.
 * Each test first calls PlayerLoop.Play once, so Start runs and the delayed load finishes before
 * anything is typed. Example.Type then clicks options, presses keys or quits. The assertions read
 * the rows under the content parent and the SD.json file that quitting writes.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The jobs, then the rules they rest on, through the example's scene and the stand-in's frame loop.
/// One class, so the scripts' static instances are never shared by parallel tests.
/// </summary>
public class AnswerSheetTests
{
    readonly GameObject scene;

    /// <summary>Each test starts the program afresh in a fresh persistent folder, beside a read-only data folder.</summary>
    public AnswerSheetTests()
    {
        Application.dataPath = "/proc";
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        // Cleared so the scripts that Build adds become the instances, and are not taken for
        // second copies of a previous test's scripts.
        AnswerSheet.instance = null;
        SaveLoad.instance = null;
        scene = Example.Build();
    }

    static string SD => Path.Combine(Application.persistentDataPath, "SD.json");

    static OneTimeChooser[] Rows => AnswerSheet.instance.answerThingiesParent.GetComponentsInChildren<OneTimeChooser>();

    /// <summary>
    /// Builds the expected save text with each choice as a quoted string, so {1, -1} gives
    /// {"choices":["1","-1"]}.
    /// </summary>
    static string Json(IEnumerable<int> choices) => "{\"choices\":[" + string.Join(",", choices.Select(c => $"\"{c}\"")) + "]}";

    [Fact]
    public void Start_BuildsTwentySevenTitledRows()
    {
        PlayerLoop.Play();
        Assert.Equal(Enumerable.Range(0, 27).Select(i => "AnswerThingy_" + i), Rows.Select(r => r.name));
        Assert.Equal(string.Join(" ", Enumerable.Range(1, 27).Select(i => i + ".-")), Example.Sheet());
        Assert.Equal(2700, AnswerSheet.instance.resizeable.sizeDelta.y);
    }

    [Fact]
    public void Click_LocksTheRowOnItsChoice()
    {
        PlayerLoop.Play();
        Example.Type("3 B");
        Button[] options = Rows[2].buttons;
        Assert.Equal(1, Rows[2].choiceMade);
        Assert.Equal(Color.green, options[1].colors.normalColor);
        Assert.All(options.Where(b => b != options[1]), b => Assert.Equal((false, Color.red), (b.interactable, b.colors.disabledColor)));
    }

    [Fact]
    public void Quit_SavesEveryRowsChoice()
    {
        PlayerLoop.Play();
        Example.Type("1 B");
        Example.Type("3 D");
        Example.Type("1 C");
        Assert.False(Example.Type("quit"));
        // Row 1 keeps B (1) because its later click on C finds the options already locked. Row 3
        // saves D (3), and the rows never clicked save -1.
        Assert.Equal(Json(new[] { 1, -1, 3 }.Concat(Enumerable.Repeat(-1, 24))), File.ReadAllText(SD));
    }

    [Theory]
    [InlineData(3)] // fewer entries than rows: the rest stay unanswered
    [InlineData(30)] // more entries than rows: every row restored, without throwing
    public void Start_RestoresSavedChoices(int entries)
    {
        // i % 5 - 1 cycles through -1, 0, 1, 2, 3, which covers unanswered and every option. With
        // 3 entries the saved values are -1, 0, 1.
        int[] saved = Enumerable.Range(0, entries).Select(i => i % 5 - 1).ToArray();
        File.WriteAllText(SD, Json(saved));
        PlayerLoop.Play();
        // The expected values are padded with -1 and cut to 27, so with 30 entries the last three
        // are dropped.
        Assert.Equal(saved.Concat(Enumerable.Repeat(-1, 27)).Take(27), Rows.Select(r => r.choiceMade));
        // Saved entry 1 is 0 (option A) in both cases, so option B of that row must be locked.
        Assert.False(Rows[1].buttons[1].interactable);
    }

    [Fact]
    public void ZMO_ClearsEveryRowAndQuits()
    {
        PlayerLoop.Play();
        Example.Type("1 B");
        // Z and M are held while O is pressed, which clears every row and then quits, so the save
        // holds all -1.
        Assert.False(Example.Type("Z M O"));
        Assert.Equal(Json(Enumerable.Repeat(-1, 27)), File.ReadAllText(SD));
    }

    [Fact]
    public void O_WithoutZAndMHeld_DoesNothing()
    {
        PlayerLoop.Play();
        Example.Type("1 B");
        Assert.True(Example.Type("O"));
        // M is not held here, so nothing happens and the program keeps playing.
        Assert.True(Example.Type("Z O"));
        Assert.Equal(1, Rows[0].choiceMade);
    }

    [Fact]
    public void Chooser_IgnoresASecondChoice_AndResetRestoresTheFirstButtonsColours()
    {
        PlayerLoop.Play();
        OneTimeChooser row = Rows[0];
        ColorBlock first = row.buttons[0].colors;
        row.Options_Chosen(row.buttons[1]);
        ColorBlock[] chosen = row.buttons.Select(b => b.colors).ToArray();
        row.Options_Chosen(row.buttons[2]);
        Assert.Equal(1, row.choiceMade);
        Assert.Equal(chosen, row.buttons.Select(b => b.colors));
        row.Reset_Choice();
        Assert.Equal(-1, row.choiceMade);
        Assert.All(row.buttons, b => Assert.Equal(first, b.colors));
    }

    [Fact]
    public void SecondSheetOrSaveLoad_RemovesItself()
    {
        AnswerSheet second = scene.AddComponent<AnswerSheet>();
        second.answerThingyPrefab = AnswerSheet.instance.answerThingyPrefab;
        second.answerThingiesParent = AnswerSheet.instance.answerThingiesParent;
        scene.AddComponent<SaveLoad>();
        PlayerLoop.Play();
        Assert.Equal(27, Rows.Length);
        // One load: the scene's SaveData and the one clean SaveData it makes.
        Assert.Equal(2, scene.transform.GetComponentsInChildren<SaveData>().Length);
    }
}
