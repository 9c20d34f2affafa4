/*
 * A component whose Start and Update are empty, so it adds no behavior.
 */
using UnityEngine;

public class UIGroup : MonoBehaviour
{
	void Start ()
    {
	
	}
	
	void Update ()
    {
	    
	}
}
