/*
 * Holds an occupancy flag and an integer starting position for a spawn point and has no behaviour
 * of its own.
 */
using UnityEngine;

public class LevelSpawnPoint : MonoBehaviour {

    public bool m_bIsOccupied;
    public int m_iStartingPosition;

}
