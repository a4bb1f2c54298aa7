using UnityEngine;

/// WaterFlow
/// Creates a flowing water effect;
/// <summary>
/// Animate a renderer's texture.
/// </summary>
public class WaterFlow : MonoBehaviour
{
	/* m_SpeedU || m_SpeedV:
	 * Speed that the texture will move along U and V
	 */
	public float m_SpeedU = 0.1f;
	public float m_SpeedV = -0.1f;
	
	
	/// Update
	/// Update texture UV offset based on time
	void Update () 
	{
		float offsetU = Time.time * m_SpeedU;
		// With the defaults U rises while V falls, so the texture drifts diagonally.
		float offsetV = Time.time * m_SpeedV;
		
		if(GetComponent<Renderer>())
		{
			// Setting .material gives this renderer its own material copy.
			GetComponent<Renderer>().material.mainTextureOffset = new Vector2(offsetU, offsetV);
		}
	}
}
