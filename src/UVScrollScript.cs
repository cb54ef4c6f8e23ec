/*
 * Scrolls the main texture offset of this renderer's material every frame while the object is
 * visible. It also sets the tiling so that one texture repeat covers m_TextureSize units of local
 * scale. With a shared material, every renderer using it gets the same offset and tiling.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UVScrollScript : MonoBehaviour 
{	
	private 	Vector2 	m_UVPosition = Vector2.zero;	// scrolled position
	private 	Vector2 	m_Tiling = Vector2.zero;		// new tiling

	private		MeshRenderer m_Renderer = null;
	private 	Material 	m_Material = null; 

	public 		Vector2 	m_TextureSize 			= Vector2.zero; 		// texture size, use meters unit here
	public 		bool 		m_StartAnimating 		= true;					// animate UV
	public 		bool 		m_UseSharedMaterial 	= true;
	
	// control UV movements direction and speed
	public 		Vector2 	uvAnimationRate 		= new Vector2 (0.0f, -1.0f);
	private 	Vector2 	uvOffset 				= Vector2.zero;
	
	void Start()
	{
		m_Renderer = GetComponent<MeshRenderer>();
		m_Material = GetMaterial();
		
		if(Application.isPlaying)
		{
			AdjustTiling();
		}
	}
		
	void OnBecameVisible() 
	{
		// With a shared material, other objects may have written their own tiling, so this
		// object's tiling is applied again each time it becomes visible.
		if(m_UseSharedMaterial)
			AdjustTiling();
		
		m_StartAnimating = true;
	}
	
	void OnBecameInvisible() 
	{
		m_StartAnimating = false;
	}
	
	void LateUpdate()
	{
		if ( m_StartAnimating && m_Renderer != null && m_Renderer.enabled)
		{
			// scroll texture using uv rect
			uvOffset += ( uvAnimationRate * Time.deltaTime );
			m_Material.mainTextureOffset = uvOffset;
		}
	}
	
	private void AdjustTiling() {
		// Example: a local scale x of 10 with a texture size x of 2 gives 5 repeats across.
		m_Tiling.x = transform.localScale.x / m_TextureSize.x;
		m_Tiling.y = transform.localScale.y / m_TextureSize.y;
		m_Material.mainTextureScale = m_Tiling;
	}
	
	private Material GetMaterial() {
		if(m_UseSharedMaterial)
			return m_Renderer.sharedMaterial;
		return m_Renderer.material;
	}
}
