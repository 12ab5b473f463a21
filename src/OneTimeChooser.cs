/*
 * Turns a group of child buttons into a question that takes one answer. The first choice disables
 * and reddens the other buttons, makes the chosen one green and stores its index in choiceMade,
 * where -1 means unanswered. Later choices are ignored until Reset_Choice sets choiceMade back to
 * -1.
 */
using UnityEngine;
using UnityEngine.UI;

public class OneTimeChooser : MonoBehaviour
{
    public Button[] buttons;
    private ColorBlock originCols;

    public int choiceMade = -1;

    private void Awake()
    {
        buttons = GetComponentsInChildren<Button>();

        if (buttons != null && buttons.Length > 1 && buttons[0] != null)
        {
            // The first button's colors become the baseline that Reset_Choice copies onto every
            // button.
            originCols = buttons[0].colors;
        }
    }

    public void Options_Chosen(Button chosenOne)
    {
        // This guard makes the first choice final.
        if (choiceMade != -1) { return; }

        foreach (Button b in buttons)
        {
            if (b != chosenOne)
            {
                b.interactable = false;

                ColorBlock newcols = b.colors;
                newcols.disabledColor = Color.red;
                b.colors = newcols;
            }
        }

        ColorBlock chosenOneCols = chosenOne.colors;
        chosenOneCols.normalColor = Color.green;
        chosenOne.colors = chosenOneCols;

        // The index is the button's position in GetComponentsInChildren order, and SaveData stores
        // this number and later feeds it back.
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i] == chosenOne)
            {
                choiceMade = i;
                return;
            }
        }
    }

    public void Set_Choice_Directly(int choice)
    {
        Debug.Log(string.Format("Set_Choice_Directly ({0}) [{1}]", choice, transform.name));

        if (choice > -1)
        {
            // A saved index goes through the same path as a click, so the colours match a manual
            // choice; an index past the end of the array throws.
            Options_Chosen(buttons[choice]);
        }
    }

    public void Reset_Choice()
    {
        foreach(Button b in buttons)
        {
            b.colors = originCols;
            choiceMade = -1;
        }
    }
}
