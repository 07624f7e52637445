/*
 * Skill panel offering three skills (screw, repair and glue) that share one cooldown. FixedUpdate
 * counts the timer down, shows the remaining seconds and dims the buttons, then sets canUseSkill
 * once the timer reaches zero. Each UseSkill method cancels any armed skill, selects its button,
 * sets the static isUsingSkill flag and starts a coroutine. That coroutine sets MousePointer's
 * icon, waits for a target click and applies the effect. A finished skill restarts the cooldown,
 * counts toward achievements, clears the selection and closes the panel. Update also closes the
 * panel when the store GUI opens or the day is ending.
 */
using UnityEngine;
using System.Collections;

public class SkillGUI : MonoBehaviour
{
	public GameObject screen;

    /// <summary>
    /// The timer starts at this value, so no skill can be used until one full cooldown has passed
    /// in the level.
    /// </summary>
    public float cooldownTime;
    float timer;
    public bool canUseSkill;

    public GameObject screwPrefab;
    public GameObject gluePrefab;

    public GameObject glueBtn, glueBtnOn, screwBtn, screwBtnOn, repairBtn, repairBtnOn;

    public SpriteText clockLabel;

    public static bool isUsingSkill;

	// Use this for initialization
	void Start ()
	{
        timer = cooldownTime;
        isUsingSkill = false;
        screen.SetActiveRecursively (false);
	}

    void FixedUpdate()
    {
        // While counting down, the buttons drop to alpha 0.25. At zero they return to 0.5 and the
        // label is hidden, but only on a tick where the label is still active.
        if (timer <= 0)
        {
            canUseSkill = true;
            if (clockLabel.gameObject.active)
            {
                clockLabel.gameObject.SetActiveRecursively(false);
                screwBtn.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
                glueBtn.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
                repairBtn.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
            }
        }
        else
        {
            timer -= Time.fixedDeltaTime;
            // The label rounds the time left, so 2.6 seconds shows as 3.
            clockLabel.Text = Mathf.RoundToInt(timer).ToString("0");
            if (!clockLabel.gameObject.active)
            {
                clockLabel.gameObject.SetActiveRecursively(true);
                screwBtn.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.25f));
                glueBtn.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.25f));
                repairBtn.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.25f));
            }
        }

        // Runs after the countdown branch, so a closed panel ends each tick with its label hidden.
        if (!screen.active && clockLabel.gameObject.active)
            clockLabel.gameObject.SetActiveRecursively(false);
    }
	
	// Update is called once per frame
	void Update ()
	{
        // Toggling here also cancels any armed skill, because ToggleScreen calls CancelSkill
        // first.
        if (GUIManager.Instance.storeGUITransform != null && screen.active)
        {
            ToggleScreen();
        }

        if (screen.active && Clock.justEndingDay)
        {
            ToggleScreen();
        }
	}

    void ToggleScreen()
    {
        CancelSkill();

        screen.SetActiveRecursively (!screen.active);

        //button scale animation
        if (screen.active)
        {
            repairBtnOn.SetActiveRecursively(false);
            glueBtnOn.SetActiveRecursively(false);
            screwBtnOn.SetActiveRecursively(false);
            screen.transform.localScale = Vector3.one;
            // Scale is reset before the punch so every opening starts from the same size. Closing
            // stops the tween and resets the scale again.
            iTween.PunchScale(screen, new Vector3(1, 1, 0), 1);
        }
        else
        {
            iTween.Stop(screen);
            screen.transform.localScale = Vector3.one;
        }
    }

    public void CancelSkill()
    {
        // Stops whichever skill coroutine is running and returns the pointer and every button to
        // the unselected state.
        StopAllCoroutines();
        MousePointer.Instance.skill = "";
        repairBtnOn.SetActiveRecursively(false);
        glueBtnOn.SetActiveRecursively(false);
        screwBtnOn.SetActiveRecursively(false);
        repairBtn.SetActiveRecursively(true);
        glueBtn.SetActiveRecursively(true);
        screwBtn.SetActiveRecursively(true);
        isUsingSkill = false;
    }

	/// <summary>
	/// Cancelling first ensures only one skill coroutine and one selected button exist at a time.
	/// </summary>
	public void UseSkillScrew ()
	{
		if (!canUseSkill)
			return;

        CancelSkill();
        screwBtnOn.SetActiveRecursively(true);
        screwBtn.SetActiveRecursively(false);
        isUsingSkill = true;
        StartCoroutine(SkillScrew());
    }

    IEnumerator SkillScrew()
    {
        yield return 1;//wait 1 frame to get real mouse down

        MousePointer.Instance.skill = "Screw";

        while (true)
        {
            // The target is chosen on mouse release by raycasting from the cursor. Misses and
            // invalid targets play the button sound and keep waiting.
            if (Input.GetMouseButtonUp(0))
            {
                RaycastHit hit;

                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
                {
                    Item itemComponent = hit.collider.GetComponent<Item>();
                    // Only items that are not a TV and have no screw yet qualify, so clicking an
                    // already screwed item is rejected.
                    if (itemComponent != null && !itemComponent.getType().Equals("TV") && itemComponent.screw == null)
                    {
                        Vector3 itemPosition = hit.collider.transform.position;

                        GameObject screw = (GameObject)Instantiate(screwPrefab, itemPosition, Quaternion.identity);

                        //torque in the object
                        hit.collider.GetComponent<Item>().screw = screw.GetComponent<FixedJoint>();

                        // The item is made kinematic and bound to the screw's FixedJoint. Storing
                        // that joint on the item earlier is what marks it as screwed.
                        hit.collider.rigidbody.isKinematic = true;
                        screw.GetComponent<FixedJoint>().connectedBody = hit.collider.rigidbody;

                        break;
                    }
                    else
                    {
                        AudioManager.Instance.PlayAudioClip("button");
                    }
                }
                else
                {
                    AudioManager.Instance.PlayAudioClip("button");
                }
            }
            yield return 1;
        }

        // Reached only through the break after a valid target. A cancelled skill never gets here,
        // so it costs no cooldown.
        canUseSkill = false;
        timer = cooldownTime;
        Achievement.Instance.increaseAchievement50Skills();
        CancelSkill();
        ToggleScreen();
    }

    public void UseSkillRepair()
    {
        if (!canUseSkill)
            return;

        CancelSkill();
        repairBtnOn.SetActiveRecursively(true);
        repairBtn.SetActiveRecursively(false);
        isUsingSkill = true;
        StartCoroutine(SkillRepair());
    }

    IEnumerator SkillRepair()
    {
        yield return 1;//wait 1 frame to get real mouse down

        MousePointer.Instance.skill = "Repair";

        while (true)
        {
            if (Input.GetMouseButtonUp(0))
            {
                RaycastHit hit;

                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
                {
                    Item itemComponent = hit.collider.GetComponent<Item>();
                    if (itemComponent != null)
                    {
                        // Unlike the screw, any Item qualifies, TVs included.
                        itemComponent.changeLife(-50);//repair item

                        break;
                    }
                    else
                    {
                        AudioManager.Instance.PlayAudioClip("button");
                    }
                }
                else
                {
                    AudioManager.Instance.PlayAudioClip("button");
                }
            }
            yield return 1;
        }

        canUseSkill = false;
        timer = cooldownTime;
        Achievement.Instance.increaseAchievement50Skills();
        CancelSkill();
        ToggleScreen();
    }

    public void UseSkillGlue()
    {
        if (!canUseSkill)
            return;

        CancelSkill();
        glueBtnOn.SetActiveRecursively(true);
        glueBtn.SetActiveRecursively(false);
        isUsingSkill = true;
        StartCoroutine(SkillGlue());
    }

    IEnumerator SkillGlue()
    {
        yield return 1;//wait 1 frame to get real mouse down

        // Glue sprays while the left button is held. The press freezes the game, and a blob spawns
        // under the cursor every 0.05 real seconds until glueQuantity runs out. Releasing the
        // button unfreezes the game and ends the skill.
        bool isUsing = false;

        float glueTimer = 0;
        float glueQuantity = 10;

        // The spray timer uses realtimeSinceStartup, so it advances regardless of Time.timeScale.
        float lastRealtime = Time.realtimeSinceStartup;

        MousePointer.Instance.skill = "Glue";

        while (true)
        {
            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit hit;
                // A press that lands on a GUIButton ends the coroutine at once, without spending
                // the cooldown.
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && hit.collider.GetComponent<GUIButton>() != null)
                    yield break;

                isUsing = true;
                GUIManager.FreezeGame(true);
                glueTimer = 0;
            }

            if (isUsing && glueTimer <= 0)
            {
                //reset glue, spawn at the screen position then convert into world position
                Vector3 screenPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z);
                Vector3 worldPosition = Camera.main.ScreenToWorldPoint(screenPosition);

                GameObject glue = (GameObject)Instantiate(gluePrefab, worldPosition + Vector3.back, Quaternion.identity);

                glue.transform.FindChild("Image").Rotate(Vector3.forward * Random.Range(0f, 180f));

                //can only count items inside colliders after spawn the glue
                var colliders = new System.Collections.Generic.List<Collider>();
                // Overlap sphere of radius 1 around the point. Non-Item colliders are removed, and
                // i steps back after each removal so the entry that shifted into that slot is
                // still checked.
                colliders.AddRange(Physics.OverlapSphere(worldPosition, 1));
                for (int i = 0; i < colliders.Count; i++)
                {
                    if (colliders[i].GetComponent<Item>() == null)
                    {
                        colliders.RemoveAt(i);
                        i--;
                    }
                }

                // Two or more items are joined in a ring, each to the next and the last to the
                // first. With 3 items the joints are A to B, B to C and C to A, since Repeat(3, 3)
                // = 0. The joints are handed to the Glue component.
                if (colliders.Count > 1)
                {
                    glue.GetComponent<Glue>().fixedJoints = new System.Collections.Generic.List<FixedJoint>();
                    for (int i = 0; i < colliders.Count; i++)
                    {
                        FixedJoint fj = colliders[i].gameObject.AddComponent<FixedJoint>();
                        int next = Mathf.RoundToInt(Mathf.Repeat(i + 1, colliders.Count));
                        fj.connectedBody = colliders[next].rigidbody;
                        glue.GetComponent<Glue>().fixedJoints.Add(fj);
                    }

                    // The blob is parented under the first item, then put back at the spray point
                    // in world space.
                    glue.transform.position = Vector3.zero;
                    glue.transform.parent = colliders[0].transform;
                    glue.transform.position = worldPosition + Vector3.back;

                    AudioManager.Instance.PlayAudioClip("glue");
                }
                else
                {
                    // With fewer than two items nothing is joined, and the blob is removed after
                    // 1.5 seconds.
                    Destroy(glue, 1.5f);
                    AudioManager.Instance.PlayAudioClip("glue");
                }

                glueQuantity--;
                // One blob every 0.05 s of real time, so the 10 blobs last about half a second of
                // holding.
                glueTimer = 0.05f;
            }
            else
            {
                glueTimer -= Time.realtimeSinceStartup - lastRealtime;
            }

            if (Input.GetMouseButtonUp(0))
            {
                isUsing = false;
                GUIManager.FreezeGame(false);
                break;
            }
            // Once the glue is used up, spraying stops, but the skill only ends when the button is
            // released.
            if (glueQuantity <= 0)
            {
                isUsing = false;
            }
            // Stored every frame so the next frame subtracts only the real time elapsed since this
            // one.
            lastRealtime = Time.realtimeSinceStartup;
            yield return 1;
        }

        canUseSkill = false;
        timer = cooldownTime;
        Achievement.Instance.increaseAchievement50Skills();
        Achievement.Instance.increaseAchievement5GlueSkill();
        CancelSkill();
        ToggleScreen();
    }
}
