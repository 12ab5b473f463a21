/*
 * Holds the answer sheet's choices as a list of strings so JsonUtility can serialize them.
 * Update_Data snapshots every chooser's index in hierarchy order, and Apply_Data_To_Game replays
 * them by position.
 */
using System.Collections.Generic;
using UnityEngine;

public class SaveData : MonoBehaviour
{
    [Header("Dynamics - Data")]
    public List<string> choices = new List<string>();

    public void Update_Data()
    {
        choices = new List<string>();

        if (AnswerSheet.instance && AnswerSheet.instance.answerThingiesParent != null)
        {
            OneTimeChooser[] chooserThingies = AnswerSheet.instance.answerThingiesParent.GetComponentsInChildren<OneTimeChooser>();
            foreach(OneTimeChooser o in chooserThingies)
            {
                choices.Add(o.choiceMade.ToString());
            }
        }
    }

    public void Apply_Data_To_Game()
    {
        if (AnswerSheet.instance && AnswerSheet.instance.answerThingiesParent != null)
        {
            OneTimeChooser[] chooserThingies = AnswerSheet.instance.answerThingiesParent.GetComponentsInChildren<OneTimeChooser>();
            // Stops at the shorter of the saved list and the current choosers, so 30 saved entries
            // with 27 rows apply 27; int.Parse throws on text that is not an integer.
            for (int i = 0; i < Mathf.Clamp(choices.Count, 0, chooserThingies.Length); i++)
            {
                chooserThingies[i].Set_Choice_Directly(int.Parse(choices[i]));
            }
        }
    }
}
