using UnityEngine;
/// Cloudflow
/// Creates a flowing cloud and lava serface effect;
/// <summary>
/// Animate a renderer's texture/
/// </summary>
public class CloudFlow : MonoBehaviour
{
	/* Speed that the texture will move */
	public float m_SpeedU = 0.1f;
	
	/// Update
	/// Update texture UV offset based on time
	void Update () 
	{
		// Offset grows with time since start; 0.1 scrolls one texture width every 10 seconds.
		float offsetU = Time.time * m_SpeedU;
		
		if(GetComponent<Renderer>())
		{
			GetComponent<Renderer>().material.mainTextureOffset = new Vector2(offsetU, 0);
		}
	}
}
