/*
 * On spawn, pushes every nearby rigidbody away from this point, except meteor rocks and other
 * explosions, with a force scaled by disaster intensity. It then shrinks itself to a third of its
 * size and spawns a white plane that fades out. A self-restarting coroutine grows it by 10 every
 * 0.01 seconds until its x scale reaches three times the current meteor size, clamped to 200 to
 * 400. At that point Update destroys both the plane and the explosion.
 */
using UnityEngine;
using System.Collections;

public class ComponentMeteorExplosion : MonoBehaviour {

	public float explosionRadius;
	public float explosionForce;
	
	public GameObject particles;
	public GameObject whitePlane;
	
	private GameObject go;
	
	private Vector3 newScale;

	private Transform transform;

	private void Awake()
	{
		transform = GetComponent<Transform>();
	}

	private void Start () 
	{
		// Scales the inspector force by intensity, so an intensity of zero gives no push.
		explosionForce *= DisasterManager.getIntensity();

		// explode!
		foreach(Collider collider in Physics.OverlapSphere(transform.position, explosionRadius))
		{
			if(collider.rigidbody && 
			   collider.GetComponent<ComponentMeteorRock>() == null && 
			   collider.GetComponent<ComponentMeteorExplosion>() == null) // itens afetados são apenas itens que contêm um rigidbody e são dinâmicos
			{
				collider.rigidbody.AddExplosionForce(explosionForce, transform.position, explosionRadius );
			}
		}
		
		// Setting z to 0 keeps the explosion flat as it grows.
		transform.localScale = new Vector3(transform.localScale.x/3f, transform.localScale.y/3f, 0);
		// Example: a meteor size x of 80 gives a target of 240; a size of 50 gives 150, which is
		// raised to the 200 floor.
		newScale = DisasterMeteor.getCurrentSize() * 3f;

		StartCoroutine(whiteScreen());
	}
	
	void Update() 
	{
		checkSize();
	}
	
	private IEnumerator explosion()
	{
		transform.localScale += new Vector3(10f, 10f, 0);
		yield return new WaitForSeconds(0.01f);
		StartCoroutine(explosion());
	}
	
	private void checkSize()
	{
		// Only x is compared. Example: starting at x 30 with a target of 240 takes 21 growth
		// steps.
		if(transform.localScale.x >= Mathf.Clamp(newScale.x, 200f, 400f))
		{
			Destroy(go);
			Destroy(gameObject);
		}		
	}
	
	private IEnumerator whiteScreen()
	{
		// The plane is kept in go so checkSize can destroy it together with the explosion.
		go = (GameObject) Instantiate(whitePlane, new Vector3(0, 0, -1), new Quaternion(0, 180, 0, 0));
		StartCoroutine(Helper.Instance.FadeTo(go, 0.0f, 0.5f));
		StartCoroutine(explosion());
		yield return 0;
	}

}
