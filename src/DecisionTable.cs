using UnityEngine;

/// <summary>
/// Weighted random choice among a fixed number of indices, each of which can be turned off.
/// </summary>
public class DecisionTable
{
    private float[] _weights;
    private bool[] _enabled;

    /// <summary>
    /// Makes room for count choices, all off with no weight until AddChoice.
    /// </summary>
    public void Construct(int count)
    {
        _weights = new float[count];
        _enabled = new bool[count];
    }

    /// <summary>
    /// Sets the weight of a choice and turns it on.
    /// </summary>
    public void AddChoice(int index, float weight)
    {
        _weights[index] = weight;
        _enabled[index] = true;
    }

    public void SetChoiceEnabled(int index, bool isEnabled)
    {
        _enabled[index] = isEnabled;
    }

    public bool IsChoiceEnabled(int index)
    {
        return _enabled[index];
    }

    /// <summary>
    /// Picks an enabled choice with chance proportional to its weight. When the enabled choices
    /// have no weight, one of them is picked evenly; when none is enabled, 0 is returned.
    /// </summary>
    public int Select()
    {
        float total = 0f;
        int enabledCount = 0;
        for (int i = 0; i < _weights.Length; i++)
        {
            if (_enabled[i])
            {
                total += Mathf.Max(0f, _weights[i]);
                enabledCount++;
            }
        }

        if (enabledCount == 0)
        {
            return 0;
        }

        if (total <= 0f)
        {
            int pick = Random.Range(0, enabledCount);
            for (int i = 0; i < _enabled.Length; i++)
            {
                if (_enabled[i])
                {
                    if (pick == 0)
                    {
                        return i;
                    }
                    pick--;
                }
            }
        }

        float value = Random.Range(0f, total);
        int last = 0;
        for (int i = 0; i < _weights.Length; i++)
        {
            if (_enabled[i] && _weights[i] > 0f)
            {
                last = i;
                value -= _weights[i];
                if (value < 0f)
                {
                    return i;
                }
            }
        }

        // Random.Range can return total itself, which lands past the last weight.
        return last;
    }
}
