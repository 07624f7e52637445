/*
 * Objectives panel that decides, each time it is enabled, whether to show the demo-limit alert,
 * the completed alert or the list of current objectives. It then punches its scale in and resets
 * every row to an unearned star with its objective text. While the list is shown, Update copies
 * each objective's done flag onto the star and no-star objects every frame. The stars, noStars and
 * texts lists are indexed in parallel with GameManager's currObjectives.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectivesGUI : MonoBehaviour {
    public List<GameObject> stars;
    public List<GameObject> noStars;
    public List<SpriteText> texts;

    public GameObject objectivesList;
    public GameObject demoVersionAlert;
    public GameObject completedAlert;

    bool isDemo;
    bool isCompleted;

    void OnEnable()
    {
        isDemo = GameManager.Instance.demoVersion && GameManager.Instance.stars >= 6;
        demoVersionAlert.SetActiveRecursively(isDemo);

        // Objectives come in groups of three. For example, with 9 objectives, group 3 gives 9 >=
        // 9, so the list is hidden and the completed alert is shown.
        isCompleted = GameManager.Instance.objectivesGroup * 3 >= LevelManager.Instance.objectives.Count;
        completedAlert.SetActiveRecursively(isCompleted);

        objectivesList.SetActiveRecursively(!isCompleted);

        transform.localScale = Vector3.one * 1.3f;
        iTween.PunchScale(gameObject, iTween.Hash("amount", new Vector3(0.3f, 0.3f, 0), "time", 1f, "ignoretimescale", true));

        if (!isCompleted)
        {
            for (int i = 0; i < stars.Count; i++)
            {
                stars[i].SetActiveRecursively(false);
                noStars[i].SetActiveRecursively(true);
                texts[i].Text = GameManager.Instance.currObjectives[i].text;
            }
        }
    }

    void Update()
    {
        if (isCompleted)
        {
            return;
        }
        UpdateStatus();
    }
   
    void UpdateStatus()
    {
        int index = 0;
        foreach (Objective o in GameManager.Instance.currObjectives)
        {
            if (noStars[index].active && o.done)
            {
                noStars[index].SetActiveRecursively(false);
                stars[index].SetActiveRecursively(true);
            }
            else if (!noStars[index].active && !o.done)
            {
                noStars[index].SetActiveRecursively(true);
                stars[index].SetActiveRecursively(false);
            }

            index++;
        }
    }
}
