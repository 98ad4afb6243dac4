/*
 * A MonoBehaviour whose only members are empty Start and Update methods.
 */
using UnityEngine;

public class MenuComponent : MonoBehaviour
{	
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}
}
