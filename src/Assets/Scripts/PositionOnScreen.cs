using UnityEngine;

public class PositionOnScreen : MonoBehaviour {
    public bool isLeft;

	// Use this for initialization
	void Start () {
        //iPhone e iPhone 4: Resolution: 960x640 - screen ratio = 1.5
        //iPhone 5 and iPod Touch 5.g: Resolution: 1136x640 - screen ratio = 1.775

        //based on iPhone screenRatio
        float screenRatio = Screen.width / (Screen.height * 1f);

        // 4:3 maps to 0 units and 16:9 to 9 units. For example, a ratio of 1.5 gives
        // (1.5-1.333)/0.444 × 9 ≈ 3.375. Lerp clamps to this range.
        transform.Translate((isLeft ? Vector3.left : Vector3.right) * Mathf.Lerp(0, 9, (screenRatio - 4f / 3f) / (16f / 9f - 4f / 3f)));
    }
}
