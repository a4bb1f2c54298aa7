using UnityEngine;
/// ZensaVioFX_Abstract
/// Base class which caches transform and renderer;
public class ZensaVioFX_Abstract : MonoBehaviour
{
	private Transform _singleTransform;
	private Renderer _singleRenderer;
	
	/// singleTransform
	public Transform singleTransform {get{return this._singleTransform;}protected set{this._singleTransform = value;}}
	
	/// singleRenderer
	public Renderer singleRenderer {get{return this._singleRenderer;}protected set{this._singleRenderer= value;}}
	
	
	/// Awake
	/// Initializes SingleTransform
	public virtual void Awake()
	{
		// Cached once here; a subclass overriding Awake must call base.Awake or singleTransform
		// stays null.
		this.singleTransform = base.transform;
		// Null when the object has no Renderer.
		this.singleRenderer= base.GetComponent<Renderer>();	
	}	

}
