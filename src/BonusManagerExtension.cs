/*
 * Lets any MonoBehaviour forward a touch position to BonusManager, and does nothing when
 * Singleton<BonusManager>.InstanceAwake() is null.
 */
using UnityEngine;

public static class BonusManagerExtension
{
    public static void PostPositionBonusReward(this MonoBehaviour mono, Vector3 position)
    {
        if (Singleton<BonusManager>.InstanceAwake() == null)
        {
            return;
        }
        
        Singleton<BonusManager>.Instance.PostPositionBonusReward(position);
    }
}
