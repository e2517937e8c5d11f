/*
 * Forwards this renderer's visibility callbacks to the coin controller, which may sit on another
 * object.
 */
using UnityEngine;

public class CoinObstacleEntry : MonoBehaviour
{
    [SerializeField] private CoinObstacleController coinController;

    private void OnBecameVisible()
    {
        coinController.OnVisibleCoin();
    }

    private void OnBecameInvisible()
    {
        coinController.OnInVisibleCoin();
    }
}
