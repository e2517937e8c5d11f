/// <summary>
/// Shared names for indices used by the level setup.
/// </summary>
public static class GeneralStructure
{
    /// <summary>
    /// Indices in the obstacle list of level 0. FTUE is the tutorial group, kept out of random
    /// picks until the tutorial has been shown three times.
    /// </summary>
    public enum LevelZeroObstacle
    {
        FTUE = 0
    }
}
