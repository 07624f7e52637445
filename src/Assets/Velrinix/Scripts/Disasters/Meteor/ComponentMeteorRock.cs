/*
 * A falling meteor body whose mass grows with disaster intensity and whose texture flickers
 * between two images. On any collision it plays a sound, tells the main camera to shake, spawns
 * the explosion prefab at its own position and rotation, and destroys itself. It is also destroyed
 * if it falls below y -50.
 */
using UnityEngine;
using System.Collections;

public class ComponentMeteorRock : MonoBehaviour {

	public GameObject meteorExplosion;	
	
	public Texture2D meteor1;
	public Texture2D meteor2;
	
	private Transform transform;
	
	private void Awake()
	{
		transform = GetComponent<Transform>();
	}	
	
	private bool isChanging;	
	private void Start()
	{
		isChanging   = false;
		rigidbody.mass += DisasterManager.getIntensity();
	}	
	
	// Update is called once per frame
	void Update () 
	{
		// The coroutine sets isChanging at once and then restarts itself, so only one flicker loop
		// runs.
		if(!isChanging) 
		{
			StartCoroutine(meteorAnimation());
		}
		
		if (transform.position.y <= -50f)
		{
			Destroy(gameObject);
		}
	}
	
	void OnCollisionEnter (Collision collision) 
        {
		AudioManager.Instance.PlayAudioClip("DisasterMeteor");
		
		StopCoroutine("meteorAnimation");
		Camera.mainCamera.SendMessage("shake"); // treme it!
		Instantiate(meteorExplosion, transform.position, transform.rotation);
		Destroy(gameObject);
	}
	
	private IEnumerator meteorAnimation()
	{
		isChanging = true;
		yield return new WaitForSeconds(0.1f);
		// sharedMaterial changes the material asset itself, so every renderer using that material
		// shows the swapped texture.
		renderer.sharedMaterial.mainTexture = meteor1;
                
		yield return new WaitForSeconds(0.1f);
		renderer.sharedMaterial.mainTexture = meteor2;	

		StartCoroutine(meteorAnimation());
	}
	
	public Vector3 getVelocity()
	{
		return rigidbody.velocity;
	}
}
