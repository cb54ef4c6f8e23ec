/*
 * Arranges parallax background tiles so each tile begins where the previous one ends, with one
 * chain per parallax level in m_BgLevelsList. FillGap and ReArrengeBgs walk each level's ordered
 * list and hand tile j's end marker to tile j+1 through GotTheEndPoint. UpdateQueue recycles a
 * level's front tile to the back of its chain. Because the component runs in edit mode, ticking
 * m_ArrangeBgs in the inspector re-chains the tiles once outside play mode.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class BackgroundManager : MonoBehaviour {

    static BackgroundManager _Instance;
    public List<BgStruct> m_BgLevelsList = new List<BgStruct>();
    public bool m_bUdatingTheQueue = false;
    public float m_fSavedTime = 0;
    public float m_UpdateTime = 0;
    public bool m_ArrangeBgs;
    public bool m_bWoodland;
    public bool m_bPolaris;
    public bool m_bDowntown;
    
    /// <summary>
    /// Holds the list found by the latest UpdateQueue call. It refers to the same list object as
    /// the level entry, so rotations change that level's list directly.
    /// </summary>
    List<Transform> list = new List<Transform>();

    public static BackgroundManager instance
    {
        get { return _Instance; }
    }

    void Awake()
    {
        _Instance = this;
        m_fSavedTime = Time.time;
        // Chaining runs in both Awake and Start, so the tiles are lined up before the first frame.
        FillGap();
    }
    // Use this for initialization
	void Start () 
    {
        FillGap();
    }

    public void UpdateQueue(Transform bg)
    {
        // m_bUdatingTheQueue is true only while the rotation below runs.
        m_bUdatingTheQueue = true;
        int bgLevel = bg.GetComponent<MovingBackground>().m_iParallaXLevel;

        // Finds the level list whose m_Level equals the tile's parallax level. If several match,
        // the last one wins; if none match, the list from the previous call is reused.
        for(int i = 0; i < m_BgLevelsList.Count; i++)
        {
            if(bgLevel == m_BgLevelsList[i].m_Level)
            {
                list = m_BgLevelsList[i].m_BgTransformList;
            }
        }
        // The front tile jumps to the end marker of the current last tile and is then moved from
        // index 0 to the end of the list. A chain A,B,C therefore becomes B,C,A, with A placed
        // after C.
        Vector3 pos_1 = ((list[list.Count - 1]).GetComponent<MovingBackground>().m_EndOfBG).transform.position;
        
        list[0].position = pos_1;

        Transform bgTemp = list[0];
        list.RemoveAt(0);
        
        for (int k = 0; k < list.Count; k++)
        {
            if (list[k] == null)
            {
                list.RemoveAt(k);
            }//outter if
        }//for
        list.Add(bgTemp);
        
        m_bUdatingTheQueue = false;
    }

	void Update () 
    {
        if(Application.isPlaying)
        {
            
            if (Time.time - m_fSavedTime > m_UpdateTime)
            {
                m_fSavedTime = Time.time;
            }
        }
        
        else
        {
            // In edit mode only, m_ArrangeBgs works as a one-shot inspector switch and is cleared
            // after FillGap runs.
            if (m_ArrangeBgs)
            {
                FillGap();
                m_ArrangeBgs = false;
            }
        }
	}


    public void ReArrengeBgs(Vector3 playerPosition)
    {
        for (int i = 0; i < m_BgLevelsList.Count; i++)
        {
            List<Transform> list = m_BgLevelsList[i].m_BgTransformList;

            for (int j = 0; j < list.Count; j++)
            {
                // The last tile has no successor, so the loop stops before it.
                if (j + 1 == list.Count)
                {
                    break;
                }

                Transform bg = list[j];
                MovingBackground moveBG = bg.GetComponent<MovingBackground>();

                Vector3 pos_1 = list[j].position;


                if (j == 0)
                {
                    // The first tile is placed 1024 units left of the player, keeping its own
                    // height and depth, and the rest are chained after it.
                    bg.position = new Vector3(playerPosition.x - 1024f, pos_1.y, pos_1.z);
                    moveBG.Rearrenge();
                }

                pos_1 = (moveBG.m_EndOfBG).position;

                (list[j + 1].GetComponent<MovingBackground>()).GotTheEndPoint(pos_1);
            }
        }
    }


    public void FillGap()
    {
        for (int i = 0; i < m_BgLevelsList.Count; i++)
        {
            List<Transform> list = m_BgLevelsList[i].m_BgTransformList;

            for (int j = 0; j < list.Count; j++)
            {
                if (j + 1 >= list.Count)
                {
                    break;
                }

                Transform bg = list[j];
                MovingBackground moveBG = bg.GetComponent<MovingBackground>();

                Vector3 pos_1 = list[j].position;

                // Only the end-marker position is passed on. The first tile keeps its position,
                // unlike in ReArrengeBgs.
                pos_1 = (moveBG.m_EndOfBG).position;

                (list[j + 1].GetComponent<MovingBackground>()).GotTheEndPoint(pos_1);
            }
        }
    }

    public void DisableForeground()
    {
        // The last level in m_BgLevelsList is treated as the foreground, and every tile in it is
        // deactivated, so the list must hold at least one level.
        int i = m_BgLevelsList.Count-1;
        int count = m_BgLevelsList[m_BgLevelsList.Count-1].m_BgTransformList.Count;
        for (int j = 0; j < count; j++)
        {
            (m_BgLevelsList[i].m_BgTransformList[j]).gameObject.SetActive(false);
        }
    }

    public void StopScrolling()
    {
        for (int i = 0; i < m_BgLevelsList.Count; i++)
        {
            List<Transform> list = m_BgLevelsList[i].m_BgTransformList;
            // DontRequireReceiver lets tiles without a StopScrolling method be skipped without an
            // error.
            for (int j = 0; j < list.Count; j++)
            {
                (list[j]).SendMessage("StopScrolling", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
/// <summary>
/// More Robust BG Construct
/// </summary>
[System.Serializable]
public class BgStruct
{
    /// <summary>
    /// Compared against the integer parallax level in UpdateQueue, so only whole-number values can
    /// match.
    /// </summary>
    public float m_Level;
    public List<Transform> m_BgTransformList;
}
