// The MainGame scene's obstacle prefabs and levels: the groups (GroupObstacleHelper) of springs,
// the moving spring, the ring of fire, the swing rope and the coins, the bonus group a double
// spring throws the player to, the tutorial group and checkpoint, and the LevelObstacles that list
// them with their weights. World units: the ground is y = 0, the player's box is 0.5 wide and 1
// high from its feet, a plain jump rises 2 units in 0.5 s.
using System.Collections.Generic;
using UnityEngine;

public class MainGameLevels
{
    public List<LevelObstacles> levels = new List<LevelObstacles>();
    public List<GameObject> groups = new List<GameObject>();
    public GameObject ftueGroup;
    public GameObject checkpoint;
}

public static class MainGameObstacles
{
    private static Transform _shadow;

    public static MainGameLevels Build()
    {
        _shadow = SceneKit.Prefab(SceneKit.SpriteRenderer("ObstacleShadow", null, 80, 20).transform);

        MainGameLevels result = new MainGameLevels();
        GameObject ftue = SpringGroup("GroupFTUE", false);
        GameObject spring = SpringGroup("GroupSpring", false);
        GameObject doubleSpring = SpringGroup("GroupDoubleSpring", true);
        GameObject coins = CoinsGroup();
        GameObject ring = RingFireGroup();
        GameObject rope = SwingRopeGroup();
        GameObject dynamic = DynamicGroup();
        GameObject bonus = BonusGroup();
        result.groups.AddRange(new[] { ftue, spring, doubleSpring, coins, ring, rope, dynamic, bonus });
        result.ftueGroup = ftue;
        result.checkpoint = Checkpoint();

        // Level 0 keeps the tutorial group at GeneralStructure.LevelZeroObstacle.FTUE (index 0).
        result.levels.Add(Level("Level0", new[] { ftue, spring, coins }, new[] { 1f, 3f, 2f }, bonus));
        result.levels.Add(Level("Level1", new[] { spring, ring, coins, doubleSpring }, new[] { 3f, 3f, 2f, 1f }, bonus));
        result.levels.Add(Level("Level2", new[] { rope, dynamic, ring, spring, doubleSpring }, new[] { 3f, 2f, 2f, 1f, 1f }, bonus));
        return result;
    }

    private static LevelObstacles Level(string name, GameObject[] groups, float[] weights, GameObject bonus)
    {
        LevelObstacles level = SceneKit.Go<LevelObstacles>(name);
        level.obstacles = new List<GameObject>(groups);
        level.obstacleWeights = new List<float>(weights);
        level.bonusObstacles = new List<GameObject> { bonus };
        level.bonusObstacleWeights = new List<float> { 1f };
        level.groupNormalObstacles = new List<GroupObstacleHelper>();
        level.groupBonusObstacles = new List<GroupObstacleHelper>();
        return SceneKit.Prefab(level);
    }

    private static GroupObstacleHelper Group(string name, float width)
    {
        GroupObstacleHelper group = SceneKit.Go<GroupObstacleHelper>(name);
        group.groupObstacleWidth = width;
        return group;
    }

    /// <summary>A group of one spring (a double spring throws the player to the bonus group).</summary>
    private static GameObject SpringGroup(string name, bool isDouble)
    {
        GroupObstacleHelper group = Group(name, 1f);
        Transform spring = Spring(group.transform, 0f, isDouble);
        if (isDouble) group.doubleSpringTransform = spring;
        return SceneKit.Prefab(group.gameObject);
    }

    /// <summary>
    /// A spring: its parent's trigger marks a touch (the pass is then not clean), the spring's own
    /// trigger bounces the player landing from above and kills one running into it, and a column
    /// above it scores when the player leaves it.
    /// </summary>
    private static Transform Spring(Transform group, float x, bool isDouble)
    {
        float height = isDouble ? 1.2f : 0.8f;
        GameObject parent = SceneKit.Go(isDouble ? "SpringDouble" : "SpringNormal", group, new Vector3(x, 0f, 0f));
        Trigger(parent, new Vector2(0f, 0.5f * height + 0.05f), new Vector2(0.8f, height + 0.1f));
        ObstacleParent obstacleParent = parent.AddComponent<ObstacleParent>();
        GameAssets.Set(obstacleParent, "isDoubleSpring", isDouble);
        obstacleParent.shadowObstaclePrefab = _shadow;

        GameObject spring = SceneKit.Go("Spring", parent.transform);
        Animator animator = JumpingAnimator(spring);
        Trigger(spring, new Vector2(0f, 0.5f * height), new Vector2(0.6f, height));
        if (isDouble) spring.AddComponent<ObstacleDoubleJump>();
        else spring.AddComponent<ObstacleNormalJump>();
        SpriteRenderer art = SceneKit.SpriteRenderer("SpringArt", spring.transform, 60, (int)(100 * height), new Vector3(0f, 0.5f * height, 0f));
        GameAssets.Set(art.gameObject.AddComponent<ObstacleShowingHelper>(), "animator", animator);

        GameObject score = SceneKit.Go("Score", parent.transform);
        Trigger(score, new Vector2(0f, 3f), new Vector2(0.2f, 6f));
        score.AddComponent<ObstacleScoreHelper>();
        return parent.transform;
    }

    /// <summary>An obstacle animator that bounces on the Jumping trigger.</summary>
    private static Animator JumpingAnimator(GameObject go)
    {
        AnimatorController c = SceneKit.Animator(go);
        c.AddState("Idle", 1f, true);
        c.AddState("Jump", 0.3f);
        c.AddTransition(null, "Jump", "Jumping");
        c.AddExitTransition("Jump", "Idle");
        return go.GetComponent<Animator>();
    }

    private static BoxCollider2D Trigger(GameObject go, Vector2 offset, Vector2 size)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.offset = offset;
        box.size = size;
        return box;
    }

    /// <summary>A coin: counted once while on screen when the player touches it.</summary>
    private static void Coin(Transform parent, Vector3 position)
    {
        GameObject coin = SceneKit.Go("Coin", parent, position);
        AnimatorController c = SceneKit.Animator(coin);
        c.AddState("Idle", 1f, true);
        c.AddState("Rotate", 0.5f);
        c.AddState("Collected", 0.3f);
        c.AddState("Hidden", 1f, true);
        c.AddTransition(null, "Rotate", "Rotate");
        c.AddExitTransition("Rotate", "Idle");
        c.AddTransition(null, "Collected", "CollideWithPlayer");
        c.AddExitTransition("Collected", "Hidden");
        CircleCollider2D circle = coin.AddComponent<CircleCollider2D>();
        circle.isTrigger = true;
        circle.radius = 0.25f;
        CoinObstacleController controller = coin.AddComponent<CoinObstacleController>();
        coin.AddComponent<SpriteRenderer>().sprite = SceneKit.Sprite("Coin", 40, 40);
        GameAssets.Set(coin.AddComponent<CoinObstacleEntry>(), "coinController", controller);
    }

    /// <summary>A row of coins on the running line, one above, then a spring.</summary>
    private static GameObject CoinsGroup()
    {
        GroupObstacleHelper group = Group("GroupCoinsSpring", 4.5f);
        for (int i = 0; i < 3; i++) Coin(group.transform, new Vector3(0.8f * i, 0.5f, 0f));
        Spring(group.transform, 4f, false);
        Coin(group.transform, new Vector3(4f, 2.2f, 0f));
        return SceneKit.Prefab(group.gameObject);
    }

    /// <summary>Where a double spring throws the player: the bonus entry, then a row of coins.</summary>
    private static GameObject BonusGroup()
    {
        GroupObstacleHelper group = Group("GroupBonusCoins", 5f);
        GameObject entry = SceneKit.Go("BonusEntry", group.transform);
        Trigger(entry, new Vector2(0f, 2.5f), new Vector2(0.3f, 5f));
        entry.AddComponent<BonusEntryCollision>();
        for (int i = 0; i < 5; i++) Coin(group.transform, new Vector3(1f + i, 0.5f, 0f));
        return SceneKit.Prefab(group.gameObject);
    }

    /// <summary>A ring of fire: its post and top burn the player, the hole between scores.</summary>
    private static GameObject RingFireGroup()
    {
        GroupObstacleHelper group = Group("GroupRingFire", 1f);
        GameObject post = SceneKit.Go("RingFirePost", group.transform);
        Trigger(post, new Vector2(0f, 0.5f), new Vector2(0.3f, 1f));
        post.AddComponent<RingFire>().shadowObstaclePrefab = _shadow;
        GameObject top = SceneKit.Go("RingFireTop", group.transform);
        Trigger(top, new Vector2(0f, 4.2f), new Vector2(0.3f, 0.4f));
        top.AddComponent<RingFire>();
        GameObject hole = SceneKit.Go("RingFireHole", group.transform);
        Trigger(hole, new Vector2(0f, 2.5f), new Vector2(0.2f, 3f));
        hole.AddComponent<RingScoreCollision>();
        SceneKit.SpriteRenderer("RingArt", group.transform, 60, 340, new Vector3(0f, 2.5f, 0f));
        return SceneKit.Prefab(group.gameObject);
    }

    /// <summary>A swing rope hanging from 4 units high; its end is in reach of a jump.</summary>
    private static GameObject SwingRopeGroup()
    {
        GroupObstacleHelper group = Group("GroupSwingRope", 1f);
        GameObject rope = SceneKit.Go("SwingRope", group.transform, new Vector3(0f, 4f, 0f));
        Trigger(rope, new Vector2(0f, -1.8f), new Vector2(0.6f, 0.8f));
        rope.AddComponent<SwingRope>();
        SceneKit.SpriteRenderer("RopeArt", rope.transform, 10, 200, new Vector3(0f, -1f, 0f));
        return SceneKit.Prefab(group.gameObject);
    }

    /// <summary>
    /// A spring rolling back and forth on a 2-unit rail: its top bounces the player, its body and
    /// the rail kill, the column past the rail's end scores.
    /// </summary>
    private static GameObject DynamicGroup()
    {
        const float length = 2f;
        GroupObstacleHelper group = Group("GroupDynamicSpring", length + 0.5f);
        GameObject root = SceneKit.Go("DynamicObstacle", group.transform);
        Trigger(root, Vector2.zero, Vector2.one);
        DynamicObstacle dynamic = root.AddComponent<DynamicObstacle>();
        dynamic.length = length;
        dynamic.speed = 2f;
        dynamic.ropeSprite = SceneKit.Sprite("Rail", 50, 10);
        dynamic.ropePrefabs = SceneKit.Prefab(SceneKit.SpriteRenderer("Rail", null, 50, 10).gameObject);
        dynamic.anchorPrefabs = SceneKit.Prefab(SceneKit.SpriteRenderer("RailAnchor", null, 20, 40).gameObject);
        dynamic.shadowObstaclePrefab = _shadow;
        dynamic.wheel = SceneKit.SpriteRenderer("Wheel", root.transform, 40, 40).gameObject;

        GameObject spring = SceneKit.Go("DynamicSpring", root.transform);
        JumpingAnimator(spring);
        Trigger(spring, new Vector2(0f, 0.4f), new Vector2(0.5f, 0.8f));
        DynamicSpring springScript = spring.AddComponent<DynamicSpring>();
        SceneKit.SpriteRenderer("DynamicSpringArt", spring.transform, 50, 100, new Vector3(0f, 0.5f, 0f));
        dynamic.spring = spring;

        GameObject top = SceneKit.Go("SpringJumper", spring.transform);
        Trigger(top, new Vector2(0f, 0.95f), new Vector2(0.6f, 0.3f));
        DynamicSpringJumper jumper = top.AddComponent<DynamicSpringJumper>();
        jumper.dynamicSpringScript = springScript;
        jumper.dynamicObstacleScript = dynamic;

        GameObject score = SceneKit.Go("Score", root.transform, new Vector3(length + 0.3f, 0f, 0f));
        Trigger(score, new Vector2(0f, 3f), new Vector2(0.2f, 6f));
        GameAssets.Set(score.AddComponent<DynamicObstacleScoreHelper>(), "dynamicSpringJumper", jumper);
        return SceneKit.Prefab(group.gameObject);
    }

    /// <summary>The tutorial checkpoint: the pet stops there until the player taps.</summary>
    private static GameObject Checkpoint()
    {
        GameObject checkpoint = SceneKit.Go("CheckpointTutorial");
        BoxCollider2D box = checkpoint.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.offset = new Vector2(0f, 1f);
        box.size = new Vector2(0.2f, 2f);
        checkpoint.AddComponent<FTUECheckpoint>();
        SceneKit.SpriteRenderer("CheckpointArt", checkpoint.transform, 20, 200, new Vector3(0f, 1f, 0f));
        return SceneKit.Prefab(checkpoint);
    }
}
