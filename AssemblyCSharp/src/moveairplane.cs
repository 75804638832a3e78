/*
 * A component with no fields or behaviour of its own.
 */
using UnityEngine;

[System.Serializable]
public class moveairplane : MonoBehaviour {
	
	public moveairplane()
	{
	}
	
	public virtual void  Main ()
	{
	}
	
	}
