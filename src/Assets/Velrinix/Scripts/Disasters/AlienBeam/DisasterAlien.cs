/*
 * Runs the alien ship disaster at the end of an in-game day. When the clock reports the day is
 * ending, Update spawns a ship above the object named TV and eases it down. It then starts a light
 * loop and a chase that tracks the TV horizontally. When the chase timer reaches 0.5 the beam
 * phase begins: charge and beam texture animations play, and once firinMahLazor is set a downward
 * raycast damages what it hits every dmgTimer seconds. Two seconds before the day's end,
 * destroyAlien stops the beam, flies the ship up and destroys it. Shared flags coordinate these
 * coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DisasterAlien : MonoBehaviour {
	
	public float deltaPosY;
	public float alienSpeed;
	public float chaseTimer;
	public float dmgTimer;	// tempo entre disparos do raio
	
	private float alienTimer {
		get { return Clock.getFullDayTime() - Clock.getTime(); }
	}
	
	/// <summary>
	/// Set once the spawn is requested, so each component spawns at most one ship.
	/// </summary>
	private bool isAlien;
	private bool fromLeft;
	/// <summary>
	/// A request lasting one frame: startAlien sets it and the next unpaused Update consumes it.
	/// </summary>
	private bool instantiateShip;
	/// <summary>
	/// True during the beam phase. Clearing it in destroyAlien ends both the firing loop and the
	/// beam texture loop.
	/// </summary>
	private bool isBeam;
	private bool startedAutoDestroy;
	/// <summary>
	/// Set only after the beam is fully shown. alienRay deals no damage until then.
	/// </summary>
	private bool firinMahLazor;
	private bool isCharging;
	
	/// <summary>
	/// The spawned ship, shared by the beam coroutines and destroyAlien.
	/// </summary>
	private GameObject go;
	private GameObject lights;
	private GameObject beam;
	private GameObject charge;
	private GameObject tv;
	
	/// <summary>
	/// By the indices used, these lists need at least 3 lights, 5 beam and 3 charge textures.
	/// </summary>
	public List<Texture2D> alienLights = new List<Texture2D>();
	public List<Texture2D> alienBeam   = new List<Texture2D>();
	public List<Texture2D> alienCharge = new List<Texture2D>();
	
	private void Start()
	{
		// The TV object must carry an Item, otherwise this line throws.
		tv = GameObject.Find("TV").GetComponent<Item>().gameObject;
		// If intensity would push the chase time below the 0.2 floor, shots come twice as often
		// instead. Example: chaseTimer 1 and intensity 0.5 give 0, which is below 0.2, so dmgTimer
		// is halved and chaseTimer is clamped to 0.2.
		if((chaseTimer - DisasterManager.getIntensity() * 2f) < 0.2f) 
		{
			dmgTimer = dmgTimer / 2f;
		}
		// Example: chaseTimer 1 and intensity 0.2 give 0.6.
		chaseTimer = Mathf.Clamp(chaseTimer - DisasterManager.getIntensity() * 2f, 0.2f, 1f);
				
		isCharging = false;
		firinMahLazor = false;
		startedAutoDestroy = false;
		isBeam = false;
		instantiateShip = false;
		isAlien = false;
	}
	
	// verifica se a hora do dia ta acabando pra aparecer um alienzão zica
	void Update() 
	{
		// espera alguns segundos antes de esconder o alien
		if(Clock.getTime() >= Clock.getFullDayTime() - 2f && !startedAutoDestroy) 
		{
			startedAutoDestroy = true;
			destroyAlien();
		}
				
		if (!GUIManager.isPause) 
		{
			if(!isAlien && Clock.Instance.isDayEnding) 
			{
				startAlien();
			} else if(instantiateShip) 
			{
				instantiateShip = false;
				// The ship appears deltaPosY below the top of the disaster area at z 3 and eases
				// down to deltaPosY below its minimum Y over 1.5 seconds.
				go = (GameObject) Instantiate(Resources.Load("Prefabs/Disasters/Alien/Spaceship"),
												new Vector3(tv.transform.position.x, DisasterManager.getMaxY() - deltaPosY, 3), 
												new Quaternion(0,0,0,0));
				iTween.MoveTo(go, iTween.Hash("position", new Vector3(tv.transform.position.x, DisasterManager.getMinY() - deltaPosY, go.transform.position.z), 
						  						"time", 1.5f, 
						  						"easeType", iTween.EaseType.easeOutCubic));
				AudioManager.Instance.PlayAudioClip("DisasterAlien");
				
				// começa animacao
				StartCoroutine(alienLightsAnimation(go));
				StartCoroutine(alienMove(go, tv)); // inicia a perseguição
			} 
		}
	}
	
	private void startAlien()
	{
		isAlien = true;
		instantiateShip = true;
	}
	
	private IEnumerator alienMove(GameObject alienObject, GameObject tvObject)
	{
		// Matches the 1.5 second descent, so the chase starts after the ship arrives.
		yield return new WaitForSeconds(1.5f);
		Vector3 vec = new Vector3(0,0,0);
		while(chaseTimer > 0)
		{
			// Only the x offset is used. ClampMagnitude caps its length at 1, so the ship moves at
			// alienSpeed when far away and slows within one unit of the TV.
			vec = new Vector3(tvObject.transform.position.x - alienObject.transform.position.x, 0f, 0f);
			alienObject.transform.Translate(Vector3.ClampMagnitude(vec, 1) * alienSpeed*Time.deltaTime);
			yield return new WaitForSeconds(0.01f);
			// Each pass subtracts 0.01 whatever time really passed, so the chase length counts
			// loop passes, and each pass lasts at least one frame.
			chaseTimer -= 0.01f;
			// Starts the beam once. From 0.6 this takes about ten passes. When the timer reaches 0
			// the ship stops where it is.
			if(chaseTimer <= 0.5f && isBeam==false) 
			{
				isBeam = true;
				StartCoroutine(alienBeamCharge());
			}
		} 
	}
	
	private IEnumerator alienBeamCharge()
	{
		// alienRay is called every dmgTimer seconds from the start, but it deals damage only once
		// the initial animation sets firinMahLazor, two seconds later.
		StartCoroutine(alienBeamInitialAnimation(go));
		while(isBeam)
		{
			alienRay(go);
			yield return new WaitForSeconds(dmgTimer);
		}
		yield return 0;
	}
	
	private void destroyAlien()
	{
		isBeam = false;
		// The final animation reverses the beam textures while the ship rises 10 times deltaPosY
		// over 1.5 seconds, and it is destroyed when the rise ends.
		StartCoroutine(alienBeamFinalAnimation(go));
		iTween.MoveBy(go, iTween.Hash("amount", Vector3.up * deltaPosY * 10f, 
						  				"time", 1.5f, 
						  				"easeType", iTween.EaseType.easeInCubic));
		Destroy(go, 1.5f);
	}

	/* ANIMAÇÕES */
	private IEnumerator alienLightsAnimation(GameObject go)
	{
		if(go)
		{
			// Cycles three light textures 0.1 seconds apart and restarts itself. The go checks
			// skip texture changes once the ship is gone.
			lights = go.transform.FindChild("Lights").gameObject;
		}
		yield return new WaitForSeconds(0.1f);
		if(go)
		{
			lights.renderer.material.SetTexture("_MainTex", alienLights[0]);
		}
                
		yield return new WaitForSeconds(0.1f);
		if(go)
		{
			lights.renderer.material.SetTexture("_MainTex", alienLights[1]);	
		}
                
		yield return new WaitForSeconds(0.1f);
		if(go)
		{
			lights.renderer.material.SetTexture("_MainTex", alienLights[2]);	
		}
		
		StartCoroutine(alienLightsAnimation(go));
	}
    
	private IEnumerator alienBeamInitialAnimation(GameObject go)
	{
		if(go) 
		{
			beam   = go.transform.FindChild("BeamLights").gameObject;
			charge = go.transform.FindChild("Charge").gameObject;
		}
		
		if(go) 
		{
			// Shows the first charge frame and starts the charge loop, then steps the beam through
			// textures 1 and 2 one second apart before firing.
			charge.renderer.material.SetTexture("_MainTex", alienCharge[0]);
			isCharging = true;
			StartCoroutine(alienChargeAnimation(go));
		}
		yield return new WaitForSeconds(1f);
		if(go)
		{
			beam.renderer.material.SetTexture("_MainTex", alienBeam[1]);
		}
                
		yield return new WaitForSeconds(1f);
		if(go) 
		{
			beam.renderer.material.SetTexture("_MainTex", alienBeam[2]);
		}
		
		firinMahLazor = true;
		StartCoroutine(alienBeamLoopAnimation(go));
	}
    
	private IEnumerator alienChargeAnimation(GameObject go)
	{
		// Alternates charge textures 1 and 2 every 0.1 seconds while isCharging is true. Once the
		// final animation clears it, the charge renderer switches to beam texture 0.
		if(isCharging)
		{
			if(go) 
			{
				charge = go.transform.FindChild("Charge").gameObject;
			}
			yield return new WaitForSeconds(0.1f);
			if(go) 
			{
				charge.renderer.material.SetTexture("_MainTex", alienCharge[1]);
			}
	                
			yield return new WaitForSeconds(0.1f);
			if(go)
			{
				charge.renderer.material.SetTexture("_MainTex", alienCharge[2]);
			}
			
			if(go)
			{
				StartCoroutine(alienChargeAnimation(go));
			}
		} else
		{
			charge.renderer.material.SetTexture("_MainTex", alienBeam[0]);
			yield break;
		}
	}
	
	private IEnumerator alienBeamLoopAnimation(GameObject go)
	{
		// Alternates beam textures 3 and 4 and restarts itself. It stops as soon as the ship is
		// gone or isBeam is cleared.
		if(go && isBeam)
		{
			beam = go.transform.FindChild("BeamLights").gameObject;
		} else { yield break; }
		
		if(go && isBeam)
		{
			yield return new WaitForSeconds(0.1f);
			beam.renderer.material.SetTexture("_MainTex", alienBeam[3]);
		} else { yield break; }
                
		if(go && isBeam)
		{
			yield return new WaitForSeconds(0.1f);
			beam.renderer.material.SetTexture("_MainTex", alienBeam[4]);
		} else { yield break; }
		
		if(isBeam)
		{
			StartCoroutine(alienBeamLoopAnimation(go));
		} else { yield break; }
	}
	
	private IEnumerator alienBeamFinalAnimation(GameObject go)
	{
		// Clearing both flags first stops damage and ends the charge loop before the beam steps
		// back through textures 2, 1 and 0.
		firinMahLazor = false;
		if(go)
		{
			beam = go.transform.FindChild("BeamLights").gameObject;	
		}
		
		isCharging = false;
		
		yield return new WaitForSeconds(0.1f);
		if(go)
		{
			beam.renderer.material.SetTexture("_MainTex", alienBeam[2]);
		}
		
		yield return new WaitForSeconds(0.1f);
		if(go)
		{
			beam.renderer.material.SetTexture("_MainTex", alienBeam[1]);
		}
		
		yield return new WaitForSeconds(0.1f);
		if(go)
		{
			beam.renderer.material.SetTexture("_MainTex", alienBeam[0]);
		}
	}
	
	// raio lazer toda hora(tempo) verifica se foi atingido algo na frente
	private void alienRay(GameObject go)
	{
		if(isBeam && firinMahLazor) 
		{
			// Casts 50 units straight down from the ship. Only the first collider hit counts, so
			// hitting Ground or a non-Item deals no damage.
			Ray ray = new Ray(go.transform.position, -Vector3.up);
			RaycastHit hit = new RaycastHit();
					
			if (Physics.Raycast(ray, out hit, 50f)) 
			{
				if(hit.collider.gameObject.GetComponent<Ground>() == null) 
				{
					Item it = hit.collider.gameObject.GetComponent<Item>();
					if(it != null)
					{
						it.changeLife(ItemManager.getDamage(DisasterManager.getDisasterType(), it.getType()));
					}
				}
			}
		}
	}
	
}
