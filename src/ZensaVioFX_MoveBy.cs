using UnityEngine;
/// ZensaVioFX_MoveBy
/// <summary>
/// Moves a child object by vector.
/// </summary>
public class ZensaVioFX_MoveBy : ZensaVioFX_Abstract
{
	
	/* Moveby:
	 * Vector3 value wich will be added every frame to local position
	 */
	public Vector3 moveby;
	
	/// Update
	/// Add moveby ti the local position every frame
	void Update ()
	{
		// Translate uses local axes by default; moveby is units per second.
		this.singleTransform.Translate(moveby * Time.deltaTime);
	}
}
