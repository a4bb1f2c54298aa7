using UnityEngine;
/// ZensaVioFX_Rotate
/// Rotating the object.
/// <summary>
/// Rotates a child by a vector.
/// </summary>
public class ZensaVioFX_Rotate : ZensaVioFX_Abstract
{	
	/* rotation:
	 * Vector3 value wich will be added every frame to local rotation.
	 */
	public Vector3 rotation;

	/// Update
	/// Adding vector3 value every frame to rotation
	void Update () 
	{
		// Euler degrees per second on local axes; (0,90,0) makes a quarter turn each second.
		this.singleTransform.Rotate(rotation*Time.deltaTime);
	}
}
