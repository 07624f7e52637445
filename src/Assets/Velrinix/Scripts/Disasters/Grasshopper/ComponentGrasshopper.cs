using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ComponentGrasshopper : MonoBehaviour {

	public List<Texture2D> grasshopper = new List<Texture2D>();

	private bool splash;
	/// <summary>
	/// This hides the inherited transform, and Awake fills it before Start or Update reads it.
	/// </summary>
	private Transform transform;
	
	private void Awake()
	{
		transform = GetComponent<Transform>();
	}
	
	private void Start () 
	{
		// Each unit of intensity adds the same amount of mass.
		rigidbody.mass += DisasterManager.getIntensity();
		splash = false;
		StartCoroutine(grasshopperAnimation());
	}
	
	void Update() 
	{
		// destroi o gafanhoto caso atinja a posição mirabolante Y1
		if (transform.position.y <= -50f) 
		{
			Destroy(gameObject);
		}
		// destroi o gafanhoto caso atinja a posição mirabolante Y2
		else if	(transform.position.y >= 100f) 
		{
			Destroy(gameObject);
		}
		// destroi o gafanhoto caso ele saia muito da tela nas laterais
		else if (transform.position.x <= DisasterManager.getMinX() - 40f ||
				 transform.position.x >= DisasterManager.getMaxX() + 40f) 
		{
			Destroy(gameObject);
		}
		
		// Outside a cataclysm, any grasshopper at or above min Y is removed at once.
		if(!Clock.cataclysm)
		{
			if(transform.position.y >= DisasterManager.getMinY()) 
			{
				Destroy(gameObject);
			}
		}
		
	}
	
	// verifica se o gafanhoto colidiu com algo que não é outro gafanhoto e destrói
	void OnCollisionEnter (Collision collision) 
	{
		// Contact with another grasshopper is ignored. Anything else shows the splash frame, turns
		// gravity on and destroys the object after 0.2s.
		if (collision.gameObject.GetComponent<ComponentGrasshopper>() == null) 
		{
			splash = true;
			StartCoroutine (grasshopperSplash());
			renderer.material.mainTexture = grasshopper[2];
			gameObject.rigidbody.useGravity = true;
			Destroy(gameObject, 0.2f);
		}
	}
	
	/// <summary>
	/// Alternates frames 0 and 1 until a collision, then hands over to the splash loop, so the list
	/// needs at least 3 textures.
	/// </summary>
	private IEnumerator grasshopperAnimation()
	{
		yield return new WaitForSeconds(0.2f);
		if(gameObject && !splash)
		{
			renderer.material.mainTexture = grasshopper[0];
		}
				
		yield return new WaitForSeconds(0.1f);
		if(gameObject && !splash)
		{
			renderer.material.mainTexture = grasshopper[1];
		}
		
		if(!splash)
		{
			StartCoroutine(grasshopperAnimation());
		} else {
			StartCoroutine(grasshopperSplash());
		}
	}

	/// <summary>
	/// Reapplies frame 2 every 0.1s until the object is destroyed, which ends its coroutines.
	/// </summary>
	private IEnumerator grasshopperSplash()
	{
		yield return new WaitForSeconds(0.1f);
		
		if(gameObject)
		{
			renderer.material.mainTexture = grasshopper[2];
		}
			
		if(gameObject)
		{
			StartCoroutine(grasshopperSplash());
		}
	}
}
