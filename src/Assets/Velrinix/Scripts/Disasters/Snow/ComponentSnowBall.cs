using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ComponentSnowBall : MonoBehaviour {

	public List<Texture2D> listTexture = new List<Texture2D>();
	
	private bool isAlive;
	private bool removed;	// taken off the snow count
	private Transform transform;
	/// <summary>
	/// The same index picks both the texture and the scale, so listTexture needs at least 3
	/// entries.
	/// </summary>
	private int random = Random.Range(0,3);
 	
	private void Awake()
	{
		transform = GetComponent<Transform>();
	}
	
	private void Start() 
	{
		isAlive = true;
		
		renderer.material.mainTexture = listTexture[random];
		switch (random) 
		{
		case 0: transform.localScale = new Vector3(11f, 11f, 1f); break;
		case 1: transform.localScale = new Vector3(16f, 16f, 1f); break;
		case 2: transform.localScale = new Vector3( 8f,  8f, 1f); break;
		}
		rigidbody.mass += DisasterManager.getIntensity();
		// Each snowball lives at most 3.5s, and the snow count drops after 1.5s.
		StartCoroutine(destroySnowball(3.5f));
	}

	private void Update() 
	{
		// destroi a pelota de neve caso atinja a posição mirabolante Y1
		if (transform.position.y <= -25f ||
			// destroi a pelota de neve caso ela saia muito da tela nas laterais
			(transform.position.x <= DisasterManager.getMinX() - 4f ||
			transform.position.x >= DisasterManager.getMaxX() + 4f)) 
		{		
			StartCoroutine(destroySnowball(2f));
			Destroy(gameObject);
		}
		
		// se a noite acabar ela será destruída
		if(!Clock.cataclysm && isAlive) 
		{
			destroySnowball(2f);
		}
		
		// liga a gravidade da neve caso desça abaixo de um patamar na tela
		if(transform.position.y <= 22f)
		{
			// Below y 22, gravity switches on, just as it does when touching something that is not
			// a snowball.
			transform.rigidbody.useGravity = true;
		}		
	}
	
	void OnCollisionEnter (Collision collision) 
	{
		// ativa a gravidade da neve caso ela toque em algum item do ambiente
		if (collision.gameObject.GetComponent<ComponentSnowBall>() == null) 
		{
			transform.rigidbody.useGravity = true;
		} else 
		{
			// When two snowballs touch, this one is removed after 0.1s.
			StartCoroutine(destroySnowball(0.1f));
		}        
	}
	
	/// <summary>
	/// The object is destroyed after the timer runs out. For timers above 2s the count drops 2s
	/// before destruction, and otherwise at once. removed keeps it from dropping twice, so a 3.5
	/// timer waits 1.5s.
	/// </summary>
	private IEnumerator destroySnowball(float timer)
	{
		isAlive = false;
		Destroy(gameObject, timer);
		if (timer > 2f)
			yield return new WaitForSeconds(timer-2f);			
		if (!removed)
			DisasterSnow.removeSnow();
		removed = true;
	}
}
