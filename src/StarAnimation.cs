/*
 * Once m_bTriggerAnimation is set, each frame slerps the star toward the world point under
 * m_vTargetScreenPosition and fades it. It destroys the object when the star is within 100 units
 * of that point.
 */
using UnityEngine;

public class StarAnimation : MonoBehaviour 
{
	public Vector3 m_vTargetScreenPosition;
	public bool m_bTriggerAnimation;
	public float m_fEffectSpeed;
	public tk2dSprite m_Sprite;
	float m_fSpriteAlpha ;
	// Use this for initialization
	void Start () {
		m_Sprite = GetComponent<tk2dSprite>();
		m_fSpriteAlpha = m_Sprite.color.a;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_bTriggerAnimation)
			Animate();
	}

	void Animate()
	{
		// The z of m_vTargetScreenPosition is the depth from the camera that ScreenToWorldPoint
		// uses.
		Vector3 target = Camera.main.ScreenToWorldPoint (m_vTargetScreenPosition);
		target = new Vector3 (target.x, target.y, transform.position.z);
		// The fade is per frame, not per second. Starting from alpha 1, the star is fully
		// transparent after 10 frames, and the value keeps dropping below zero after that.
		m_fSpriteAlpha -= .1f;
		m_Sprite.color = new Color (m_Sprite.color.r,m_Sprite.color.g,m_Sprite.color.b,m_fSpriteAlpha);
		transform.position = Vector3.Slerp (transform.position, target, m_fEffectSpeed * Time.deltaTime);

		if (Vector3.Distance (transform.position, target) < 100) {
			Destroy (gameObject);
		}
	}


}
