/*
 * Registers the last awakened component as the static Instance for other code to reach.
 */
using UnityEngine;

public class MyStoreKitEventListener : MonoBehaviour
{
	private static MyStoreKitEventListener instance;
	
	public GameObject tiltPrefab;
	private GameObject tilt;
	
	public static MyStoreKitEventListener Instance { get { return MyStoreKitEventListener.instance; } }
	
	void Awake()
	{
		MyStoreKitEventListener.instance = this;
	}
}
