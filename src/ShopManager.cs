/*
 * Persistent singleton that tracks which player and pet types are unlocked, which prefabs to spawn
 * for the current selection, and whether the shop popup is open. Update waits until GameManager
 * reports loaded data, then InitShop runs once to sort the type lists into unlocked prefab maps
 * and locked lists. Unlock calls move a type from locked to unlocked, charge coins and save;
 * CloseShopPopup re-reads the current selection so spawners get the chosen prefabs.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopManager : MonoBehaviour
{

	#region Member Variables

	// Singleton instance
	static ShopManager _instance = null;

	/// Public property.
	public static ShopManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<ShopManager>();
				// Kept across scene loads, like the instance set in Awake.
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}

	// character and pet settings
	public CharacterPrefsScriptableObject characterPrefsSO;

    // shop popup controller
    public ShopControllerPopup shopController;
	
	// active selected player prefab
	public static GameObject PlayerToSpawn { get; private set; }

    // active selected pet prefab
    public static GameObject PetToSpawn { get; private set; }
	
	// check if shop popup is open
	public static bool IsOpenShop { get; private set; }

	[SerializeField]
	private Camera shopCamera;

	/// Player types data.
	private PlayerBase[] listPlayerTypes;
	
	/// pet types data
    private PetBase[] listPetTypes;
	
	// unlocked player prefabs
	private Dictionary<PlayerType, GameObject> playerToSpawns;
	
	// unlocked pet prefabs
    private Dictionary<PetType, GameObject> petToSpawns;
	
	// list player type is locked
	private List<PlayerBase> playerLocks;

    // list pet type is locked
    private List<PetBase> petLocks;

	// check if shop data is initialized
	private bool shopInited;


	#endregion // Member Variables





	#region Unity Lifecycle
	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (this != _instance)
		{
			Destroy(gameObject);
		}
		
		// Starts off; only OnEnableShopCamera turns it on.
		shopCamera.enabled = false;

		IsOpenShop = false;
	}

    void Start()
    {
		shopController.ResetPopup(false);
		IsOpenShop = false;
    }
	
	void Update()
	{
		// Polled every frame until GameManager reports loaded data; once InitShop sets the flag
		// this does nothing.
		if (GameManager.LoadDataFinished && !Instance.shopInited)
		{
			InitShop();
		}
	}
	#endregion // Unity Lifecycle





	#region CORE LOGIC

	private void InitShop()
	{
		Instance.shopInited = true;

		listPlayerTypes = characterPrefsSO.listPlayerTypes;
		listPetTypes = characterPrefsSO.listPetTypes;

		// Collections are created on the first run and cleared on every run, so a repeated
		// InitShop rebuilds them from scratch.
		if (playerToSpawns == null)
		{
			playerToSpawns = new Dictionary<PlayerType, GameObject>();
		}

        if (petToSpawns == null)
        {
            petToSpawns = new Dictionary<PetType, GameObject>();
        }

        if (playerLocks == null)
		{
			playerLocks = new List<PlayerBase>();
		}

        if (petLocks == null)
        {
            petLocks = new List<PetBase>();
        }

        playerToSpawns.Clear();
        petToSpawns.Clear();
		
		playerLocks.Clear();
		petLocks.Clear();


		bool[] petUnLocks = GameManager.Instance.ListPetTypeUnLocks;
		bool[] playerUnLocks = GameManager.Instance.ListPlayerTypeUnLocks;
		
		for (int i = 0; i < listPetTypes.Length; i++)
		{
			var petType = listPetTypes[i];
			// The unlock arrays are indexed by the enum value, so each array must be longer than
			// the largest type value in the settings.
			if (petUnLocks[(int)petType.petType])
			{
				petToSpawns.Add(petType.petType, petType.petPrefab);
				// Written to the settings object's own entries, so other readers of
				// characterPrefsSO see the same lock state.
				characterPrefsSO.listPetTypes[i].IsUnLocked = true;
			}
			else
			{
				// Locked entries keep the settings order, which CanUnlockCharacter relies on.
				petLocks.Add(petType);
				characterPrefsSO.listPetTypes[i].IsUnLocked = false;
			}
		}
		

		for (int i = 0; i < listPlayerTypes.Length; i++)
		{
			var playerType = listPlayerTypes[i];
			if (playerUnLocks[(int)playerType.playerType])
			{
				playerToSpawns.Add(playerType.playerType, playerType.playerPrefab);
				characterPrefsSO.listPlayerTypes[i].IsUnLocked = true;
			}
			else
			{
				playerLocks.Add(playerType);
				characterPrefsSO.listPlayerTypes[i].IsUnLocked = false;
			}
		}
		
		// Null when the current type is not unlocked, since TryGetValue leaves the default.
		PlayerToSpawn = GetPlayerToSpawn();
        PetToSpawn = GetPetToSpawn();
		shopController.ResetPopup(false);
		IsOpenShop = false;
	}

	
	
	public void ShowShopPopup()
	{
		// Ignored until InitShop has run.
		if (Instance.shopInited)
		{
			IsOpenShop = true;
			
			// Both the shop camera and the scene's UI camera are switched on.
			OnEnableShopCamera(true, true);
			shopController.gameObject.SetActive(true);
			shopController.OpenShopPopup();
		}
	}

	public void CloseShopPopup()
	{
		IsOpenShop = false;
		
		// The selection may have changed inside the shop, so the spawn prefabs are looked up
		// again.
		PlayerToSpawn = GetPlayerToSpawn();
        PetToSpawn = GetPetToSpawn();
	}

	public void OnEnableShopCamera(bool shopCameraEnable, bool worldCameraEnable)
	{
		var sceneIndex = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
		// Build index 0 uses the main menu's UI camera; any other scene uses the main game canvas
		// camera.
		Camera worldCamera = (sceneIndex == 0) ? MainMenuUIManager.Instance.uiCamera : MainGameManager.Instance.UICanvas.worldCamera;
		worldCamera.enabled = worldCameraEnable;

		shopCamera.enabled = shopCameraEnable;
	}
	
    private GameObject GetPlayerToSpawn()
	{
		GameObject playerPrefab = null;
		playerToSpawns.TryGetValue(GameManager.CurrentPlayerType, out playerPrefab);
		return playerPrefab;
	}

    private GameObject GetPetToSpawn()
    {
		GameObject petPrefab = null;
		petToSpawns.TryGetValue(GameManager.CurrentPetType, out petPrefab);
		return petPrefab;
    }
	#endregion // CORE LOGIC



	#region HANDLING SELECTED ENTRY

	public void UnLockPlayer(PlayerType type, int cost, bool isUnLock = true)
	{
		var targetType = type;
		for (int i = 0; i < listPlayerTypes.Length; i++)
		{
			var playerType = listPlayerTypes[i];
			// Stops at the first entry whose type matches; with no match nothing is charged or
			// saved.
			if (playerType.playerType == targetType)
			{
				playerType.IsUnLocked = isUnLock;
				// ShopPlayerEntry calls this only after its lock script reports
				// CanUnLockCharacter.
				GameManager.TotalCoin -= cost;
				GameManager.Instance.ListPlayerTypeUnLocks[(int)targetType] = true;
				// Dictionary.Add throws if the type is already present, so this must be called
				// only for a type that is still locked.
				playerToSpawns.Add(playerType.playerType, playerType.playerPrefab);
				playerLocks.Remove(playerType);
                AnalyticsManager.Instance.OnUnlockPlayerType(targetType);
				UserDataHelper.SaveData();
				break;
			}
		}
	}

    public void UnLockPet(PetType type, int cost, bool isUnLock = true)
	{
		var targetType = type;
        for (int i = 0; i < listPetTypes.Length; i++)
		{
			var petType = listPetTypes[i];
			if (petType.petType == targetType)
			{
				petType.IsUnLocked = isUnLock;
				GameManager.TotalCoin -= cost;
				GameManager.Instance.ListPetTypeUnLocks[(int)targetType] = true;
				// Same sequence as in UnLockPlayer, applied to pets.
				petToSpawns.Add(petType.petType, petType.petPrefab);
				petLocks.Remove(petType);
                AnalyticsManager.Instance.OnUnlockPetType(targetType);
				UserDataHelper.SaveData();
				break;
			}
		}
	}
	
	public bool CanUnlockCharacter()
	{
		int playerCoins = GameManager.TotalCoin;

		// Only the first locked player and the first locked pet are compared; with 120 coins and a
		// first locked player costing 150, the answer rests on the first locked pet alone.
		if (playerLocks.Count > 0)
		{
			PlayerBase nextPlayer = playerLocks[0];
			if (nextPlayer.coinUnlock <= playerCoins)
			{
				return true;
			}
		}
		
		if (petLocks.Count > 0)
		{
			PetBase nextPet = petLocks[0];
			if (nextPet.coinUnlock <= playerCoins)
			{
				return true;
			}
		}

		return false;
	}
	#endregion // HANDLING SELECTED ENTRY



}
