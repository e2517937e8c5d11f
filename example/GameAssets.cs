// Assets both scenes use, made once and kept out of the scenes: the CharacterPrefsScriptableObject
// asset with the player and pet prefabs (the shop's ShopManager.characterPrefsSO and the round's
// MainGameManager.playerPrefab / petPrefab), as the project's asset files hold them.
using System.Reflection;
using UnityEngine;

public static class GameAssets
{
    /// <summary>The layer of the ground the player's ControllerNonPhysic2D lands on.</summary>
    public const int GroundLayer = 8;

    private static CharacterPrefsScriptableObject _characterPrefs;

    private static readonly string[] PlayerNames = { "Pig", "SuperPig", "TrooperPig", "TigerPans", "BeastPig", "IronPig" };
    private static readonly int[] PlayerPrices = { 0, 200, 500, 1000, 1500, 2000 };
    private static readonly string[] PetNames = { "Dog", "SuperDog", "TrooperDog", "Donkey", "BeastDog", "IronDog" };
    private static readonly int[] PetPrices = { 0, 300, 600, 900, 1200, 1500 };

    /// <summary>
    /// The character data asset: every player and pet, in PlayerType / PetType order, with its
    /// prefab and price (the defaults are free). Made again after an engine reset has destroyed the
    /// prefabs.
    /// </summary>
    public static CharacterPrefsScriptableObject CharacterPrefs()
    {
        if (_characterPrefs == null || _characterPrefs.listPlayerTypes[0].playerPrefab == null)
        {
            _characterPrefs = ScriptableObject.CreateInstance<CharacterPrefsScriptableObject>();
            _characterPrefs.name = "CharacterPrefsData";
            _characterPrefs.listPlayerTypes = new PlayerBase[(int)PlayerType.Count];
            for (int i = 0; i < _characterPrefs.listPlayerTypes.Length; i++)
            {
                _characterPrefs.listPlayerTypes[i] = new PlayerBase { playerType = (PlayerType)i, playerPrefab = PlayerPrefab(PlayerNames[i]), coinUnlock = PlayerPrices[i] };
            }
            _characterPrefs.listPetTypes = new PetBase[(int)PetType.Count];
            for (int i = 0; i < _characterPrefs.listPetTypes.Length; i++)
            {
                _characterPrefs.listPetTypes[i] = new PetBase { petType = (PetType)i, petPrefab = PetPrefab(PetNames[i]), coinUnlock = PetPrices[i] };
            }
        }
        return _characterPrefs;
    }

    /// <summary>Sets a private serialized field, as the inspector does.</summary>
    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    /// <summary>
    /// The player: it stands on the pet at the pet's position; its box (0.5 wide, 1 high, feet at
    /// the origin) meets the obstacles' triggers, and its rays land on the ground layer.
    /// </summary>
    private static GameObject PlayerPrefab(string name)
    {
        GameObject go = new GameObject(name);
        go.tag = TagManagement.PlayerTag;
        PlayerAnimator(SceneKit.Animator(go));
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.offset = new Vector2(0f, 0.5f);
        box.size = new Vector2(0.5f, 1f);
        // Only the player has a body, so only its collider meets the triggers (as in Unity).
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        go.AddComponent<ControllerNonPhysic2D>().collisionMask = 1 << GroundLayer;
        PlayerManager player = go.AddComponent<PlayerManager>();
        SceneKit.SpriteRenderer(name + "Art", go.transform, 60, 100, new Vector3(0f, 0.5f, 0f));

        player.fxRevivalPS = Particles("RevivalFx", 1f);
        player.fxLandingPS = Particles("LandingFx", 0.5f);
        player.fxColliderObstaclePS = Particles("ColliderObstacleFx", 0.5f);
        player.fxColliderRingFirePS = Particles("ColliderRingFireFx", 0.5f);

        GameObject trail = new GameObject("SpeedTrail");
        trail.AddComponent<TrailRenderer>();
        trail.AddComponent<TrailFxController>();
        player.fxSpeedTrailPrefab = SceneKit.Prefab(trail);

        GameObject light = new GameObject("TheatreLighting");
        AutoChangeTheatreLightColor lighting = light.AddComponent<AutoChangeTheatreLightColor>();
        lighting.lightingRay1 = SceneKit.SpriteRenderer("LightingRay1", light.transform, 100, 600, new Vector3(-0.6f, 3f, 0f));
        lighting.lightingRay2 = SceneKit.SpriteRenderer("LightingRay2", light.transform, 100, 600, new Vector3(0.6f, 3f, 0f));
        lighting.lightingGround = SceneKit.SpriteRenderer("LightingGround", light.transform, 200, 40);
        player.fxTheatreLightingPrefab = SceneKit.Prefab(light);

        return SceneKit.Prefab(go);
    }

    /// <summary>
    /// The player's states: run on the pet, jump, fall, land, spring bounce, rope swing, the deaths
    /// (thrown off an obstacle and falling to the ground, or burnt in the ring) and the revival jump.
    /// </summary>
    private static void PlayerAnimator(AnimatorController c)
    {
        c.AddState("Run", 0.6f, true);
        c.AddState("Jump", 0.5f, true);
        c.AddState("Fall", 0.5f, true);
        c.AddState("Landing", 0.2f).AddBehaviour(ScriptableObject.CreateInstance<PlayerLandingStateMachine>());
        c.AddState("JumpOnSpring", 0.3f).AddBehaviour(ScriptableObject.CreateInstance<PlayerJumpOnSpringStateMachine>());
        c.AddState("ClingSpin", 0.5f, true);
        c.AddState("ReleaseSpin", 0.3f);
        c.AddState("DiedOnObstacle", 0.4f);
        c.AddState("StartFalling", 0.2f).AddBehaviour(ScriptableObject.CreateInstance<PlayerStartFallingStateMachine>());
        c.AddState("FallingDown", 0.5f, true);
        c.AddState("DiedOnGround", 0.6f).AddBehaviour(ScriptableObject.CreateInstance<PlayerFinishedDiedStateMachine>());
        c.AddState("Dead", 1f, true);
        c.AddState("DiedOnRingFire", 0.3f);
        c.AddState("HitByLightning", 0.5f);
        c.AddState("ExplodeOnRingFire", 1f).AddBehaviour(ScriptableObject.CreateInstance<PlayerExplodeOnRingFireStateMachine>());
        c.AddState("Revival", 1f).AddEvent(0.9f, "OnRevivalJumping");

        c.AddTransition("Run", "Jump", "Jumped", true);
        c.AddTransition("Jump", "Fall", "Height", 0);
        c.AddTransition(null, "Landing", "Landing", true);
        c.AddExitTransition("Landing", "Run");
        c.AddTransition(null, "JumpOnSpring", "Spring");
        c.AddExitTransition("JumpOnSpring", "Jump");
        c.AddTransition(null, "ClingSpin", "ClingSpin");
        c.AddTransition("ClingSpin", "ReleaseSpin", "ReleaseSpin");
        c.AddExitTransition("ReleaseSpin", "Jump");

        c.AddTransition(null, "DiedOnObstacle", "ObstacleDied");
        c.AddExitTransition("DiedOnObstacle", "StartFalling");
        c.AddExitTransition("StartFalling", "FallingDown");
        c.AddTransition("FallingDown", "DiedOnGround", "GroundDied", true);
        c.AddExitTransition("DiedOnGround", "Dead");
        c.AddTransition(null, "DiedOnRingFire", "RingFireDied");
        c.AddExitTransition("DiedOnRingFire", "HitByLightning").AddCondition(AnimatorConditionMode.Greater, "RandomChoice", 0.5f);
        c.AddExitTransition("DiedOnRingFire", "ExplodeOnRingFire");
        c.AddExitTransition("HitByLightning", "StartFalling");

        // Revival stays true until the jump it plays has landed, so the state must not restart on it.
        c.AddTransition(null, "Revival", "Revival", true).canTransitionToSelf = false;
        c.AddTransition("Revival", "Run", "Revival", false);
    }

    /// <summary>The pet: it runs along the ground; its trigger is what the player lands on.</summary>
    private static GameObject PetPrefab(string name)
    {
        GameObject go = new GameObject(name);
        go.tag = TagManagement.PetTag;
        PetAnimator(SceneKit.Animator(go));
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.offset = new Vector2(0f, 0.3f);
        box.size = new Vector2(1f, 0.6f);
        PetManager pet = go.AddComponent<PetManager>();
        SceneKit.SpriteRenderer(name + "Art", go.transform, 100, 60, new Vector3(0f, 0.3f, 0f));
        pet.fxMovingPSPrefab = Particles("MovingDustFx", 1f, true).transform;
        return SceneKit.Prefab(go);
    }

    /// <summary>The pet's states: run, jump and land under the player, wait under the rope, the sad stop and walk back after a death, the revival.</summary>
    private static void PetAnimator(AnimatorController c)
    {
        c.AddState("Run", 0.5f, true);
        c.AddState("Jump", 0.4f);
        c.AddState("Land", 0.2f);
        c.AddState("WaitUnderRope", 0.5f, true);
        c.AddState("Sad", 1f).AddEvent(0.9f, "OnMoveBackAfterDiedEvent");
        c.AddState("WalkBack", 0.5f, true);
        c.AddState("Stand", 0.5f, true);
        c.AddState("PrepareRevival", 0.5f, true);

        c.AddTransition(null, "Jump", "Jumping");
        c.AddExitTransition("Jump", "Run");
        c.AddTransition(null, "Land", "Landing");
        c.AddExitTransition("Land", "Run");
        c.AddTransition(null, "WaitUnderRope", "PlayerClingSpin");
        c.AddTransition(null, "Run", "ResetToMove");
        c.AddTransition(null, "Sad", "PlayerDied");
        c.AddExitTransition("Sad", "WalkBack");
        c.AddTransition("WalkBack", "Stand", "StopMove", true);
        c.AddTransition(null, "PrepareRevival", "PrepareRevival");
    }

    /// <summary>A particle effect prefab (nothing is drawn; it holds its play state).</summary>
    private static GameObject Particles(string name, float duration, bool loop = false)
    {
        ParticleSystem ps = SceneKit.Go<ParticleSystem>(name);
        ParticleSystem.MainModule main = ps.main;
        main.duration = duration;
        main.loop = loop;
        return SceneKit.Prefab(ps.gameObject);
    }
}
