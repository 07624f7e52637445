using UnityEngine;

public class ComponentRaindrop : MonoBehaviour {
	
	public GameObject raindropSplash;
	
	private Transform transform;
	
	private void Awake()
	{
		transform = GetComponent<Transform>();
	}
	
	private void Start () 
	{
		// Each unit of intensity adds the same amount of mass.
		rigidbody.mass += DisasterManager.getIntensity();
	}
	
	private void Update () 
	{	
		// destroi a gota caso atinja a posição mirabolante Y1
		if (transform.position.y <= -50f) 
		{			
			Destroy(gameObject);
		}
		// destroi a gota caso atinja a posição mirabolante Y2
		else if (transform.position.y >= 100f) 
		{			
			Destroy(gameObject);
		} 
		
		// Outside a cataclysm, any drop at or above min Y is removed at once.
		if(!Clock.cataclysm)
		{
			if(transform.position.y >= DisasterManager.getMinY()) 
			{		
				Destroy(gameObject);
			}
		}	
	}
	
	// verifica se a gota colidiu com algo que não é outra gota, destrói ela e instancia o 'splash' de uma gota explodindo
	void OnCollisionEnter (Collision collision) 
	{
		// Drop-on-drop contact is ignored. Any other hit lowers the rain count and spawns a splash
		// one unit lower, which is removed after 0.5s.
		if (collision.gameObject.GetComponent<ComponentRaindrop>() == null) 
		{
			DisasterRain.removeRaindrop();
			Destroy(Instantiate(raindropSplash, new Vector3(transform.position.x, transform.position.y - 1f, transform.position.z), transform.rotation), 0.5f);
			Destroy(gameObject);
		}        
	}
}
