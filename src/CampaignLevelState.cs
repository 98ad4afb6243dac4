/*
 * Serializable per-level flags; a new level starts locked and uncompleted.
 */
using UnityEngine;
[System.Serializable]
public class CampaignLevelState
{
    public bool completed;
    public bool locked = true;
}
