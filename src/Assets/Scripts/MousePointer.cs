/*
 * Replaces the hardware cursor with textures drawn in OnGUI. It draws the skill icon while other
 * code has set skill, the grab icon while the left button is held, and the plain pointer
 * otherwise. The first time Drag.movingObject is seen, it starts a ping-pong alpha tween that
 * fades a tutorial hint in and out above the cursor. On Android and iPhone nothing is drawn.
 */
using UnityEngine;

public class MousePointer : MonoBehaviour {

	private static MousePointer instance;
	
	public Texture2D mousePointer, mouseGrab;
    public Texture2D mouseSkillGlue, mouseSkillScrew, mouseSkillRepair;
    public Texture2D pcTutorial;
    float alpha = 0;
    bool showTutorial = false;

    public string skill;

    bool firstItem = true;

	public static MousePointer Instance { get { return MousePointer.instance; } }
	
	void Awake()
	{
		MousePointer.instance = this;
		Screen.showCursor = false;
		useGUILayout = false;
	}

    void Update()
    {
        if (Drag.movingObject && firstItem)
        {
            firstItem = false;
            // ignoretimescale lets the hint keep animating while Time.timeScale is zero.
            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 1.5f, "easetype", iTween.EaseType.easeOutExpo, "looptype", iTween.LoopType.pingPong,
                                                "onupdate", "TweenTutorial", "ignoretimescale", true));
        }
    }

    void TweenTutorial(float value)
    {
        alpha = value;

        // The first update sets showTutorial. When the ping-pong value reads exactly 0 again after
        // that, the tween is stopped, so the hint fades in and out once.
        if (showTutorial && alpha == 0)
        {
            showTutorial = false;
            iTween.Stop(gameObject);
        }
        else
        {
            showTutorial = true;
        }
    }

    void OnGUI()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            return;

        if (showTutorial)
        {
            GUI.color = new Color(1, 1, 1, alpha);
            GUI.DrawTexture(new Rect(Input.mousePosition.x - pcTutorial.width / 2f, Screen.height - Input.mousePosition.y - pcTutorial.height - 30, pcTutorial.width, pcTutorial.height), pcTutorial);
            GUI.color = Color.white;
        }
        
        // GUI coordinates have y pointing down, so the mouse y is flipped against Screen.height.
        // Any non-empty skill other than Glue or Screw falls back to the repair icon.
        var rect = new Rect (Input.mousePosition.x - 5, Screen.height - Input.mousePosition.y - 5, mousePointer.width, mousePointer.height);

        if (skill.Length > 0)
        {
            if (skill.Equals("Glue"))
            {
                GUI.DrawTexture(rect, mouseSkillGlue);
            }
            else if (skill.Equals("Screw"))
            {
                GUI.DrawTexture(rect, mouseSkillScrew);
            }
            else
            {
                GUI.DrawTexture(rect, mouseSkillRepair);
            }
        }
		else if (Input.GetMouseButton (0))
		{
            GUI.DrawTexture(rect, mouseGrab);
		}
		else
		{
            GUI.DrawTexture(rect, mousePointer);
		}
    }
}
