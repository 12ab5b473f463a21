/*
 * Builds a numbered list of 27 answer rows under a parent at startup, sizes a container to fit
 * them, and exposes a quit hook. A single static instance lets SaveData and SaveLoad reach the
 * rows' parent, where they search for OneTimeChooser components.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AnswerSheet : MonoBehaviour
{
    public static AnswerSheet instance;

    public GameObject answerThingyPrefab;
    public Transform answerThingiesParent;
    public RectTransform resizeable;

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
    }

    void Start()
    {
        Generate_AnswerSheet();
    }

    void Generate_AnswerSheet()
    {
        int count = 27;

        if (answerThingyPrefab != null && answerThingiesParent != null)
        {
            for (int i = 0; i < count; i++)
            {
                GameObject thingy = Instantiate(answerThingyPrefab, answerThingiesParent);
                thingy.name = answerThingyPrefab.name + string.Format("_{0}", i);
                // Each prefab needs a child with exactly this name that carries a TextMeshProUGUI,
                // or Find returns null and this line throws; row i is labelled i + 1, so the rows
                // read 1. to 27.
                thingy.transform.Find("Text AnswerThingy Title").GetComponent<TextMeshProUGUI>().text = string.Format("{0}.", i + 1);
            }
        }

        if (resizeable != null)
        {
            float origHeight = 100;
            float allowedSpacing = 0;
            // With the values above this is 100 * 27 + Clamp(0 * 27 - 1, 0, 999999) = 2700 + 0 =
            // 2700.
            float heightToSet = origHeight * count + Mathf.Clamp((allowedSpacing * count) - 1, 0, 999999);
            resizeable.sizeDelta = new Vector2(resizeable.sizeDelta.x, heightToSet);
        }
    }

    public void Quit_App()
    {
        Application.Quit();
    }
}
