/*
 * Sets up a platform built from child tile blocks, both in the editor (ExecuteInEditMode) and
 * during play. In play mode, Start registers a decision point with the AI manager, paired with the
 * out-of-screen check object's transform. Awake places that point 500 units to the left of the
 * platform. PopulateChildMeshes fills m_BlockList, which ReplaceSpritesWithName and
 * MakeTilesWalkable read, so it has to run before them. Other helpers resize the box collider to
 * reach the check object, swap sprite collections, start tweens, toggle the collider, and destroy
 * the platform once the check object leaves the left edge of the main camera's viewport.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class Platform : MonoBehaviour 
{
	/// <summary>
	/// Rebuilt by PopulateChildMeshes from every child object carrying a MeshRenderer;
	/// ReplaceSpritesWithName and MakeTilesWalkable iterate it.
	/// </summary>
	public List<GameObject> m_BlockList = new List<GameObject>();
	public SortedList<float, Transform> m_SortedBlockList = new SortedList<float, Transform>();

    public int m_PlatformID;
    public bool m_IsDisabled;
    public float m_fCheckInterval = 2f;
    /// <summary>
    /// World point m_fDecisionMakingDistance units left of the platform, computed in Awake and
    /// handed to the AI manager in Start.
    /// </summary>
    private Vector3 m_vDecisionPoint;
    public float m_fDecisionMakingDistance;
    public GameObject m_OutOfScreenCheckObject;

    private Mesh m_Mesh;
    public GameObject m_FallTrigger;
    public bool m_bArrangebyRederer;
    public bool m_bRecalculateCollider;
    private Transform m_MaxGo;
    public bool m_bPopulateChildMeshes;
    public bool m_bCalculateOutOfScreenPoint;
    public bool m_bAttachPlatformComponents;
    private float m_fSavedCheckTime;
    public float m_fMoveSpeed;
	public int m_iLengthInBlocks;

	public bool m_GeneratePlatform;
	public string m_CurrentSpriteName;
	public string m_ReplaceSpriteName;
	public bool m_ReplaceSpritesWithName;
	public bool m_FixYPosition;
	public bool m_MakeTilesWalkable;
	public bool m_UseTilePrefabs;

	public bool m_SwitchCollection;
	public tk2dSpriteCollectionData m_NewTileCollection;

	void Awake() 
    {
		if (!m_IsDisabled) 
        {
            // Overwrites any serialized distance, so a platform at x = 1200 gets its decision
            // point at x = 700.
            m_fDecisionMakingDistance = 500f;
            Messenger.AddListener<GameObject>("ManagerInitiated", ManagerInitialized);
			m_vDecisionPoint = gameObject.transform.position + Vector3.left * m_fDecisionMakingDistance;
		}
	}

    void ManagerInitialized(GameObject arg1)
    {
    }

	// Use this for initialization
    void Start()
    {
        // Any inspector value is replaced by 2 seconds on every Start.
        m_fCheckInterval = 2f;
        if (!m_IsDisabled)
        {
            // The component also runs in the editor, so the AI registration is limited to play
            // mode.
            if (Application.isPlaying)
            {
                // Without a check object no decision point is registered.
                if (null != m_OutOfScreenCheckObject)
                {
                    AIManager.instance.m_ListofDecisionMakingPoints.Add(
                            new DecisionMakingPoint(m_vDecisionPoint, 
                            m_OutOfScreenCheckObject.transform, ObjectType.PlatformCheckPoint));
                }
            }
        }
    }
    
    /// <summary>
    /// Re-points every child tk2d sprite at m_NewTileCollection by looking up its current sprite
    /// name there; a null collection makes this do nothing.
    /// </summary>
    void SwitchCollection()
    {
        if (null == m_NewTileCollection)
        {
            return;
        }

        tk2dBaseSprite[] sprites = GetComponentsInChildren<tk2dBaseSprite>();

        foreach (tk2dBaseSprite sprite in sprites) 
		{
			string spriteName = sprite.CurrentSprite.name;
			sprite.SetSprite(m_NewTileCollection, spriteName);
		}

        Debug.Log("Collection switched " + sprites.Length);
    }

    /// <summary>
    /// A viewport x below 0 means the check object is left of the main camera's view, and the whole
    /// platform GameObject is then destroyed; needs Camera.main and m_OutOfScreenCheckObject to be
    /// set.
    /// </summary>
    void ScreenPointCheck()
    {
        Vector3 point = Camera.main.WorldToViewportPoint(m_OutOfScreenCheckObject.transform.position);
        
        if(point.x < 0f)
        {
            Destroy(this.gameObject);
        }
    }

    private void GameSpeedChanged(float speedChange)
    {
    }

    /// <summary>
    /// This and EnableCollider expect a Collider on this same object.
    /// </summary>
    void DisableCollider()
    {
        GetComponent<Collider>().enabled = false;
    }

    void EnableCollider()
    {
        GetComponent<Collider>().enabled = true;
    }

	/// <summary>
	/// Clears and refills the list; GetComponentsInChildren also returns a renderer on this object
	/// itself, and every object found has shadows switched off and is marked static.
	/// </summary>
	public void PopulateChildMeshes()
	{
		//Calculate platform parts
		m_BlockList.Clear();
		MeshRenderer[] rendererArray = GetComponentsInChildren<MeshRenderer>();
		if (rendererArray.Length > 0)
		{
			for (int i = 0; i < rendererArray.Length; i++)
			{
				rendererArray[i].castShadows = false;
				rendererArray[i].receiveShadows = false;
				rendererArray[i].gameObject.isStatic = true;
				m_BlockList.Add(rendererArray[i].gameObject);
			}
		}
	}

    /// <summary>
    /// Enables and plays the TweenPosition forward if one is attached, otherwise does nothing.
    /// </summary>
    void StartPosition()
    {
        TweenPosition tween = GetComponent<TweenPosition>();

        if (null != tween)
        {
            tween.enabled = true;
            tween.Play(true);
        }
    }

    /// <summary>
    /// Same as StartPosition but for an attached TweenRotation.
    /// </summary>
    void StartRotation()
    {
        TweenRotation tween = GetComponent<TweenRotation>();

        if (null != tween)
        {
            tween.enabled = true;
            tween.Play(true);
        }
    }

    /// <summary>
    /// Stretches the BoxCollider along x to reach the check object: the width is the x gap, and the
    /// centre sits at half the gap so the box begins at the local origin. For example, a gap of 800
    /// gives size (800, 188, 60) and centre (400, 0, 0). Height and depth are fixed, and the
    /// request flag is cleared afterwards.
    /// </summary>
    void RecalculateCollider()
    {
        float scale = Mathf.Abs(transform.position.x - m_OutOfScreenCheckObject.transform.position.x);
		GetComponent<BoxCollider>().size = new Vector3(scale, 188f, 60f);
		GetComponent<BoxCollider>().center = new Vector3((scale * 0.5f), 0f, 0f);
		m_bRecalculateCollider = false;
	}

	/// <summary>
	/// Needs a non-empty replace name, the m_ReplaceSpritesWithName flag, at least one block, and a
	/// tk2dSprite on every block. Both sprite ids are resolved once through the first block's
	/// sprite. Each block whose id matches the current name's id is then set to the replacement id
	/// within its own collection.
	/// </summary>
	void ReplaceSpritesWithName()
	{
		if(!string.IsNullOrEmpty(m_ReplaceSpriteName))
		{
			if(m_ReplaceSpritesWithName) 
			{
				int currentSprite = m_BlockList[0].GetComponent<tk2dSprite>().GetSpriteIdByName(m_CurrentSpriteName);
				int replaceSprite = m_BlockList[0].GetComponent<tk2dSprite>().GetSpriteIdByName(m_ReplaceSpriteName);

				foreach(GameObject block in m_BlockList) 
                {
					tk2dSprite sprite = block.GetComponent<tk2dSprite>();
					
					if(sprite.spriteId == currentSprite) 
                    {
						sprite.SetSprite(sprite.Collection, replaceSprite);
					}
				}
			}
		}
	}

    /// <summary>
    /// Tags each block Walkable unless another block overlaps it horizontally and sits higher, in
    /// which case it ends Untagged; blocks without a MeshRenderer are Untagged and skipped. Every
    /// block is compared with every other, so the cost grows with the square of the block count.
    /// </summary>
    void MakeTilesWalkable()
    {
        foreach (GameObject block in m_BlockList)
        {
            MeshRenderer ren = block.GetComponent<MeshRenderer>();
            if (null == ren)
            {
                block.tag = "Untagged";
                continue;
            }
            else
            {
                block.tag = "Walkable";
            }
            
            Vector3 blockCenter = ren.bounds.center;
            float rotation = block.transform.rotation.eulerAngles.z;
            // Vector3.left times a negative width points right. With pivot x = 100 and bounds
            // width 40, blockLeft.x is 118 and blockRight.x is 154.
            Vector3 blockLeft = block.transform.position + Vector3.left * -ren.bounds.size.x * 0.45f;
            Vector3 blockRight = blockLeft + Vector3.right * ren.bounds.size.x * 0.9f;

            // Only rotations above 1 degree are treated as tilted.
            if (rotation > 1f)
            {
                // Rotates both endpoints about the renderer bounds centre in x/y by the z angle,
                // with z set to 0. Because eulerAngles.z lies in [0, 360), a slight opposite tilt
                // reads as about 359 and is rotated too.
                blockLeft = new Vector3(
                    blockCenter.x + (blockLeft.x - blockCenter.x) * Mathf.Cos(rotation * Mathf.Deg2Rad) + (blockLeft.y - blockCenter.y) * Mathf.Sin(rotation * Mathf.Deg2Rad),
                    blockCenter.y - (blockLeft.x - blockCenter.x) * Mathf.Sin(rotation * Mathf.Deg2Rad) + (blockLeft.y - blockCenter.y) * Mathf.Cos(rotation * Mathf.Deg2Rad),
                    0f);

                blockRight = new Vector3(
                    blockCenter.x + (blockRight.x - blockCenter.x) * Mathf.Cos(rotation * Mathf.Deg2Rad) + (blockRight.y - blockCenter.y) * Mathf.Sin(rotation * Mathf.Deg2Rad),
                    blockCenter.y - (blockRight.x - blockCenter.x) * Mathf.Sin(rotation * Mathf.Deg2Rad) + (blockRight.y - blockCenter.y) * Mathf.Cos(rotation * Mathf.Deg2Rad),
                    0f);
            }

            foreach (GameObject prev in m_BlockList)
            {
                if (block == prev)
                {
                    continue;
                }

                MeshRenderer prevRen = prev.GetComponent<MeshRenderer>();

                if (null == prevRen)
                {
                    continue;
                }
                
                // blockCenter is overwritten with the other block's centre; the current block's
                // endpoints were rotated earlier and do not change.
                blockCenter = prevRen.bounds.center;
                float prevRotation = prev.transform.rotation.eulerAngles.z;
                Vector3 prevBlockLeft = prev.transform.position + Vector3.left * -prevRen.bounds.size.x * 0.45f;
                Vector3 prevBlockRight = prevBlockLeft + Vector3.right * prevRen.bounds.size.x * 0.9f;

                if (prevRotation > 1f)
                {
                    prevBlockLeft = new Vector3(
                        blockCenter.x + (prevBlockLeft.x - blockCenter.x) * Mathf.Cos(prevRotation * Mathf.Deg2Rad) + (prevBlockLeft.y - blockCenter.y) * Mathf.Sin(prevRotation * Mathf.Deg2Rad),
                        blockCenter.y - (prevBlockLeft.x - blockCenter.x) * Mathf.Sin(prevRotation * Mathf.Deg2Rad) + (prevBlockLeft.y - blockCenter.y) * Mathf.Cos(prevRotation * Mathf.Deg2Rad),
                        0f);

                    prevBlockRight = new Vector3(
                        blockCenter.x + (prevBlockRight.x - blockCenter.x) * Mathf.Cos(prevRotation * Mathf.Deg2Rad) + (prevBlockRight.y - blockCenter.y) * Mathf.Sin(prevRotation * Mathf.Deg2Rad),
                        blockCenter.y - (prevBlockRight.x - blockCenter.x) * Mathf.Sin(prevRotation * Mathf.Deg2Rad) + (prevBlockRight.y - blockCenter.y) * Mathf.Cos(prevRotation * Mathf.Deg2Rad),
                        0f);
                }

                // Overlap means either endpoint of the other block lies strictly inside this
                // block's span; a block that covers this one with both ends outside does not
                // count.
                if ((prevBlockLeft.x > blockLeft.x && prevBlockLeft.x < blockRight.x) || 
                    (prevBlockRight.x > blockLeft.x && prevBlockRight.x < blockRight.x))
                {
                    // The threshold starts at this block's pivot height and gains half its bounds
                    // height when either block is tilted; for example, pivot y 50 and height 20
                    // with a tilt give 60.
                    float _maxY = block.transform.position.y;

                    if (prevRotation > 1f || rotation > 1f)
                    {
                        _maxY += ren.bounds.size.y * 0.5f;
                    }

                    if (prev.transform.position.y > _maxY)
                    {
                        block.tag = "Untagged";
                        // A single higher overlapping block is enough, so the remaining blocks are
                        // not checked.
                        break;
                    }
                }
            }
        }
    }

	void UseTilePrefabs()
	{
	}
}
