/*
 * Shows either the total or the current run's coin count in a Text and, when the count changes,
 * eases the shown number toward it each frame instead of jumping.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinUIDisplay : MonoBehaviour
{
    [SerializeField] private Text coinDisplay;
    [SerializeField] private bool isTotalCoin = true;

    private float _speedLerp = 1f;
    private int _currentCoin;
    private float _counter;
    public Text CoinDisplay
    {
        get
        {
            return coinDisplay;
        }
    }

    void Awake()
    {
        coinDisplay.text = "0";
    }

    private void OnEnable()
    {
        _counter = 0f;
        if (isTotalCoin)
        {
            _currentCoin = GameManager.TotalCoin;
        }
        else
        {
            _currentCoin = MainGameManager.Coin;
        }

        coinDisplay.text = _currentCoin.ToStringLookup();
    }

    private void Update()
    {
        UpdateTotalCoin();
        UpdateMainGameCoin();
    }

    private void UpdateTotalCoin()
    {
        if (isTotalCoin)
        {
            if (_currentCoin != GameManager.TotalCoin)
            {
                _counter += _speedLerp * Time.deltaTime;
                // The lerp starts from the value already moved, with a growing factor, so it
                // speeds up. The +0.5 lets the truncating int cast reach the target before the
                // factor hits 1: from 10 toward 20 it lands on 20 once 10 + 10.5t ≥ 20, at t ≈
                // 0.95.
                _currentCoin = (int)Mathf.Lerp(_currentCoin, GameManager.TotalCoin + 0.5f, _counter);
                coinDisplay.text = _currentCoin.ToStringLookup();
            }
            else
            {
                // The factor resets once the display has caught up, so the next change eases from
                // the start.
                _counter = 0f;
            }
        }
    }

    private void UpdateMainGameCoin()
    {
        if (!isTotalCoin)
        {
            if (_currentCoin != MainGameManager.Coin)
            {
                _counter += _speedLerp * Time.deltaTime;
                _currentCoin = (int)Mathf.Lerp(_currentCoin, MainGameManager.Coin + 0.3f, _counter);
                coinDisplay.text = _currentCoin.ToStringLookup();
            }
            else
            {
                _counter = 0f;
            }
        }
    }
}
