/*
 * Lays out a water prefab from one width and height. Refresh sizes the box collider and pushes
 * density, jump and surface values into the sibling WaterColliderScript. It also resizes and
 * places the optional background, bubbles, surface, surface patch and bottom children. Static
 * water is built from tiled sprites whose dimensions are set; moving water is built from
 * transforms whose scale is set. Start calls Refresh once in play mode; in the editor, Refresh has
 * to be called directly.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WaterPrefabManager : MonoBehaviour 
{
	public bool m_IsStatic = false;
	public bool m_IsActive = true;
	public bool m_AddJumpPoint = false;
	
	public GameObject m_WaterBG = null;
	public GameObject m_Bubbles = null;
	public GameObject m_WaterSurface = null;
	public GameObject m_WaterSurfacePatch = null;
	public GameObject m_JumpPointPrefab = null;
	public GameObject m_WaterBottom = null;
	/// <summary>
	/// Width and height of the water; Refresh restores this 1761 by 680 default whenever the width
	/// is 0.
	/// </summary>
	public Vector2 m_WaterSize = new Vector3(1761, 680);
	public float m_WaterDensity = 1f;
	public float m_JumpHeightFactor = 1f;

	public bool m_DoubleJumpEnabled = true;
	/// <summary>
	/// Extra width added on the right of the background for the side patch; 0 or less hides the
	/// patch.
	/// </summary>
	public float m_SideWidth = 120;

	// Use this for initialization
	void Start () 
	{
		if(Application.isPlaying)
		{
			Refresh();		
		}
	}
	
	public void Refresh()
	{
		if(m_WaterSize.x == 0)
		{
			m_WaterSize.x = 1761;
			m_WaterSize.y = 680;
		}
		
		BoxCollider collider = GetComponent<BoxCollider>();
		Vector3 colliderSize = collider.size;   
		colliderSize.x = m_WaterSize.x;
		colliderSize.y = m_WaterSize.y;
		
		collider.size = colliderSize;
		
		WaterColliderScript wc = GetComponent<WaterColliderScript>();
		wc.m_WaterDensity = m_WaterDensity;
		
		wc.m_JumpHeightFactor = m_JumpHeightFactor;
		wc.m_DoubleJumpEnabled = m_DoubleJumpEnabled;
		// World y of the box top, without scale: position y 100, center y 0 and height 680 give
		// 440, with m_WaterHeight 340.
		wc.m_WaterLevel = transform.position.y + collider.center.y + (collider.size.y * 0.5f);
		wc.m_WaterHeight = (collider.size.y * 0.5f);
		
		if(null != m_WaterBG)
		{
			var sprite = m_WaterBG.GetComponent<tk2dSlicedSprite>();
			
			Vector2 v = sprite.dimensions;
			// Example: width 1761 and side 120 give a background 1881 wide, shifted right by 60 so
			// the extra width lies on the right side only.
			v.x = m_WaterSize.x + m_SideWidth;
			v.y = m_WaterSize.y;
			
			sprite.dimensions = v;
			
			Vector3 p = m_WaterBG.transform.localPosition;
			p.x = m_SideWidth * 0.5f;
			
			m_WaterBG.transform.localPosition = p;
			
		}
		
		if(null != m_Bubbles)
		{
			Vector3 scale = m_Bubbles.transform.localScale;

			if(!m_IsStatic)
			{
				scale.x = m_WaterSize.x;
				// Moving bubbles stop 65 units short of the full height.
				scale.y = m_WaterSize.y - 65;
				
				m_Bubbles.transform.localScale = scale;
			}
			else
			{
				var sprite = m_Bubbles.GetComponent<tk2dTiledSprite>();			
				
				Vector2 v = sprite.dimensions;
				v.x = m_WaterSize.x/2;
				v.y = (m_WaterSize.y/2) - 32;
				 
				sprite.dimensions = v;
			}
		}
		
		if(null != m_WaterSurface)
		{
			Vector3 scale = m_WaterSurface.transform.localScale;
			Vector3 localPos = m_WaterSurface.transform.localPosition;
			
			scale.x = m_WaterSize.x;
			
			if(!m_IsStatic)
			{
				localPos.x = 0;
				// Puts the top of the surface strip on the top edge: height 680 and strip scale 40
				// give y 320.
				localPos.y = (m_WaterSize.y - scale.y)/2;
	
				m_WaterSurface.transform.localScale = scale;
			}
			else
			{
				var sprite = m_WaterSurface.GetComponent<tk2dTiledSprite>();	
				
				scale = sprite.dimensions;
				scale.x = m_WaterSize.x;
				
				sprite.dimensions = scale;
				
				localPos.x = 0;
				// The tiled sprite's height is its dimensions y times its own scale y, so both are
				// used to place it on the top edge.
				localPos.y = (m_WaterSize.y - (scale.y * sprite.scale.y))/2;
			}
			
			m_WaterSurface.transform.localPosition = localPos;
			
			if(m_SideWidth > 0)
			{
				m_WaterSurfacePatch.SetActive(true);
				
				Vector3 localPos2 = m_WaterSurfacePatch.transform.localPosition;
				
				// Half the water width plus half the side width centers the patch over the side
				// area, plus one unit.
				localPos2.x = (m_WaterSize.x * 0.5f) + (m_SideWidth * 0.5f) + 1;
				if(!m_IsStatic)
				{
					localPos2.y = localPos.y - 10;
				}
				else
				{
					localPos2.y = localPos.y - 13;
				}
				
				m_WaterSurfacePatch.transform.localPosition = localPos2;
			}
			else
			{
				m_WaterSurfacePatch.SetActive(false);
			}
		}
		
		if(null != m_WaterBottom)
		{
			var bc = m_WaterBottom.GetComponent<BoxCollider>();
	
			Vector3 localPos = bc.center;
			localPos.x = collider.center.x;
			bc.center = localPos;			
			
			localPos = m_WaterBottom.transform.localPosition;
			// Example: box center 0, height 680 and a bottom box 20 high give -204 + 20 = -184.
			localPos.y = collider.center.y - (colliderSize.y * 0.3f) + bc.size.y;
			
			m_WaterBottom.transform.localPosition = localPos;
			
			Vector3 size			= bc.size;
			size.x = m_WaterSize.x;
			
			bc.size = size;
		}
	}
}
