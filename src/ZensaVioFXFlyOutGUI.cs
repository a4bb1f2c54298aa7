using UnityEngine;

/// ZensaVioFXFlyOutGUI
/// Animation of text flying out 

/// <summary>
/// Plays a child's animation and destroys this object. 
/// </summary>
/// 
public class ZensaVioFXFlyOutGUI : ZensaVioFX_Abstract
{
	
	/* animatedObject:
	 * Object with "animation" component
	 */
	public GameObject animatedObject;

/// FlyoutEnded
/// Plays animation and destroys object after 2 seconds.
	public void FlyOutEnded()
	{
		animatedObject.GetComponent<Animation>().Play();
		// The 2-second delay lets the animation run before this object is removed.
		Destroy(gameObject,2);
	}
}
