using System;
using System.Collections.Generic;
using DG.Tweening;
using MEC;
using UnityEngine;

/// <summary>
/// Pooled effects that fly or burst over the board.
/// </summary>
public class GameActionManager : Singleton<GameActionManager>
{
    [SerializeField]
    private float _CoinFlyTime = 0.6f;
    [SerializeField]
    private float _CoinSpreadTime = 0.05f;
    [SerializeField]
    private float _FireWorkTime = 1f;

    /// <summary>
    /// count coins leave from one after another and fly to to; onComplete runs once, when the last
    /// one lands.
    /// </summary>
    public void InstanceFxCoins(Vector3 from, Vector3 to, int count, Action onComplete)
    {
        int landed = 0;
        for (int i = 0; i < count; i++)
        {
            Transform coin = PoolEnums.PoolId.FxDropCoin.GetPool(true);
            coin.position = from;
            coin.DOMove(to, _CoinFlyTime).SetDelay(i * _CoinSpreadTime).SetEase(Ease.InBack).OnComplete(() =>
            {
                PoolEnums.PoolId.FxDropCoin.SetPool(coin);
                landed++;
                if (landed == count && onComplete != null)
                {
                    onComplete();
                }
            });
        }
    }

    /// <summary>
    /// A star burst at position, back to its pool once played.
    /// </summary>
    public void InstanceFxFireWork(Vector3 position)
    {
        Transform fx = PoolEnums.PoolId.FxStarExp.GetPool(false);
        fx.position = position;
        fx.gameObject.SetActive(true);
        Timing.RunCoroutine(DoFireWork(fx));
    }

    private IEnumerator<float> DoFireWork(Transform fx)
    {
        yield return Timing.WaitForSeconds(_FireWorkTime);
        PoolEnums.PoolId.FxStarExp.SetPool(fx);
    }
}
