/*
 * Acts as the scene-wide hub that holds UI panels, touch buttons, object pools and camera
 * components, and runs the flow from menu to level to win or lose. Awake caches the camera
 * components and hides the in-game UI. Start finds the player, fills the prefab dictionaries from
 * Resources, binds the touch buttons to PlayerController and applies the saved sword and rank
 * visuals. BtnPlay, BtnNextLevel and BtnRestart reset the player to the origin and call LoadLevel.
 * LoadLevel despawns the previous layout, spawns entries read from two ScriptableObject assets
 * through the pools, and later snapshots the camera bounds so ReSetBoundaries can restore them.
 * Saved progress is read and written through the static CreatDataJson state.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using PathologicalGames;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameData : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it stays null until this component's Awake has run; a second GameData
    /// would overwrite it.
    /// </summary>
    public static GameData Instance;
    /// <summary>
    /// The pools are looked up by name in InitPools during Start, so they are null until Start has
    /// run.
    /// </summary>
    [NonSerialized] public SpawnPool deco;
    [NonSerialized] public SpawnPool duongchay;
    [NonSerialized] public SpawnPool enemy;
    [NonSerialized] public SpawnPool items;
    [NonSerialized] public SpawnPool background;
    [NonSerialized] public SpawnPool obstacles;
    [NonSerialized] public SpawnPool objects;
    [NonSerialized] public SpawnPool effects;
    [NonSerialized] public SpawnPool prefaps;
    [NonSerialized] public SpawnPool equipment;

    /// <summary>
    /// All three are taken from Camera.main in Awake and stay null if the main camera lacks the
    /// matching component.
    /// </summary>
    [NonSerialized] public ProCamera2DTransitionsFX Camera2DTransitionsFx;
    [NonSerialized] public ProCamera2D ProCamera2D;
    [NonSerialized] public ProCamera2DNumericBoundaries ProCamera2DNumericBoundaries;

    /// <summary>
    /// Parent for the enemies, objects and obstacles spawned from the "Data" asset, while
    /// CreatDuongChay parents the track, deco and background from the "LV" asset.
    /// </summary>
    public Transform CreatDataMission;
    public Transform CreatDuongChay;

    /// <summary>
    /// Supplies per-level boundaries indexed by Level - 1 in the parameterless SetBoundaries.
    /// </summary>
    public DataCamera DataCamera;
    public bool BgUnScollBool;

    /// <summary>
    /// Both flags are cleared in LoadLevel; each one blocks the other's panel, so ShowWin does
    /// nothing once IsLose is set and ShowLose does nothing once IsWin is set.
    /// </summary>
    public bool IsWin;
    public bool IsLose;

    public bool ActiveBtnSell;
    public bool ActiveBtnChange;
    public bool ActiveBtnUnEquip;

    public Transform PanelMenuGame;
    public Transform PanelMainMenu;
    public Transform PanelWin;
    public Transform PanelLose2;
    public Transform PanelPause;
    public Transform PanelMapLevel;
    public Transform PanelMissionStart;
    public Transform PanelCharacter;
    public Transform PanelSetting;
    public Transform PanelShopCoin;
    public Transform PanelShopGem;
    public Transform PanelShop;
    public Transform PanelTreasure;
    public Transform PanelInventory;
    public Transform PanelAchievement;
    public Transform PanelDaily;
    public Transform PanelEquipInfo;

    public GameObject CharUiBtnLeft;
    public GameObject CharUiBtnRight;
    public Image AvatarEquipInfo;
    public Image ImageCoolDown1;
    public Image ImageCoolDown2;

    public TMPro.TextMeshProUGUI TextNameEquipInfo;
    public TMPro.TextMeshProUGUI TextClassEquipInfo;
    public TMPro.TextMeshProUGUI TextDesEquipInfo;

    public ETCButton BtnLeft;
    public ETCButton BtnRight;
    public ETCButton BtnJump;
    public ETCButton BtnSkill;
    public ETCButton BtnSPell1;
    public ETCButton BtnSPell2;
    public ETCButton BtnAttack;
    public ETCButton BtnHealing;

    public string TypeSlotEquip;
    public SaveDataInfo SaveDataInfo;
    
    [NonSerialized] public GameObject PlayerObj;
    /// <summary>
    /// The Inspector default of 1 is replaced in Start by the saved MaxLevel; it selects the
    /// boundaries entry, the win bonus entry and the assets LoadLevel reads.
    /// </summary>
    public int Level = 1;
    public GameObject TextRoundMis4;

    [NonSerialized] public int Dem = 30;
    [NonSerialized] public int Sluongturn;
    /// <summary>
    /// Reset to 0 by LoadStartGame and LoadMissionGame before each level load.
    /// </summary>
    [NonSerialized] public int turn;
    [NonSerialized] public string Roundtext;
    public bool CheckSwanpBee;
    /// <summary>
    /// Each dictionary maps a prefab's name to the prefab loaded from the Resources folder with the
    /// matching pool name; InitPools fills only six of them, and ItemDict and EffectDict are not
    /// filled here.
    /// </summary>
    public Dictionary<string, GameObject> ItemDict = new Dictionary<string, GameObject>();
    public Dictionary<string, GameObject> BackgroundDict = new Dictionary<string, GameObject>();
    public Dictionary<string, GameObject> ObjectDict = new Dictionary<string, GameObject>();
    public Dictionary<string, GameObject> EnemyDict = new Dictionary<string, GameObject>();
    public Dictionary<string, GameObject> ObstaclesDict = new Dictionary<string, GameObject>();
    public Dictionary<string, GameObject> EffectDict = new Dictionary<string, GameObject>();
    public Dictionary<string, GameObject> DuongChayDict = new Dictionary<string, GameObject>();
    public Dictionary<string, GameObject> DecoDict = new Dictionary<string, GameObject>();

    /// <summary>
    /// SpriteEsp is indexed by a spell's equipment Id, and entry 0 serves as the icon for an empty
    /// spell slot.
    /// </summary>
    public Sprite[] SpriteEam;
    public Sprite[] SpriteEat;
    public Sprite[] SpriteEs;
    public Sprite[] SpriteEsp;
    public Sprite[] SpriteItem;

    public Sprite PlaceholderEam;
    public Sprite PlaceholderEs;
    public Sprite PlaceholderEat;

    /// <summary>
    /// Scratch field shared by both loaders; each entry overwrites it, and null marks an entry that
    /// spawned nothing.
    /// </summary>
    private Transform spawned;
    public bool CheckActiveItem;
    public bool Woodenkey1;

    /// <summary>
    /// ActionTextUi subscribes the coin and gem text updates; ShowWin and CoinContinue invoke
    /// OnCoinChanged with the new balance after saving it.
    /// </summary>
    public Action<float> OnCoinChanged;
    public Action<float> OnGemChanged;
    public Action<float> OnStaminaChanged;
    /// <summary>
    /// Entries 0 to 3 are the outline textures for ranks 1 to 4 in ChangeTextureRank.
    /// </summary>
    public Texture2D[] TexturePlayer;

    /// <summary>
    /// SetCoolDownSpell picks one of these by spell Id, for Ids 1 to 11; the Range attribute limits
    /// only the Inspector slider.
    /// </summary>
    [Range(0, 1)] public float CoolDownSp1 = 0.07f;
    [Range(0, 1)] public float CoolDownSp2 = 0.07f;
    [Range(0, 1)] public float CoolDownSp3 = 0.07f;
    [Range(0, 1)] public float CoolDownSp4 = 0.07f;
    [Range(0, 1)] public float CoolDownSp5 = 0.07f;
    [Range(0, 1)] public float CoolDownSp6 = 0.07f;
    [Range(0, 1)] public float CoolDownSp7 = 0.07f;
    [Range(0, 1)] public float CoolDownSp8 = 0.07f;
    [Range(0, 1)] public float CoolDownSp9 = 0.07f;
    [Range(0, 1)] public float CoolDownSp10 = 0.07f;
    [Range(0, 1)] public float CoolDownSp11 = 0.07f;

    /// <summary>
    /// Four camera boundary values kept together so they can be saved and restored as one set.
    /// </summary>
    [Serializable]
    public class CameraBoundaries
    {
        public float UseTop;
        public float UseBottom;
        public float UseLeft;
        public float UseRight;
    }

    /// <summary>
    /// Filled by SaveCam shortly after each LoadLevel and read back by ReSetBoundaries.
    /// </summary>
    public CameraBoundaries GioiHanMap = new CameraBoundaries();

    /// <summary>
    /// Sets up references and hides the in-game UI before any Start runs; all hidden panels and
    /// buttons must be assigned in the Inspector, or the hide calls throw.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        GetProCamera2D();
        HideEasyTouchBtn();
        HidePanelMenuGame();
        HideMapLevel();
        HideMissionStart();
        // Raises the frame cap; the engine still limits it by vSync and the platform.
        Application.targetFrameRate = 300;
    }

    /// <summary>
    /// Order matters here: PlayerObj must be found before ChangeSword, ChangeTextureRank and the
    /// camera target use it, and the pools must exist before any level loads.
    /// </summary>
    private void Start()
    {
        // FindWithTag returns only active objects, so the player must be active when Start runs,
        // or PlayerObj is null and the later steps throw.
        PlayerObj = GameObject.FindWithTag("Player");
        InitPools();
        RegisterEvent();
        ChangeSword();
        ChangeTextureRank();
        // Adds the player as a follow target each time this runs, so the camera tracks the player
        // from the first level on.
        ProCamera2D.CameraTargets.Add(new CameraTarget() { TargetTransform = PlayerObj.transform });
        
        ActionTextUi();
        // The saved highest level becomes the current level, so Play resumes from it; this runs
        // after the visuals above, which do not depend on it.
        Level = CreatDataJson.SaveDataInfo.MaxLevel;
    }

    /// <summary>
    /// Level is 1-based and the list is 0-based, so level 1 reads entry 0; a Level of 0 or one past
    /// the list throws.
    /// </summary>
    public void SetBoundaries()
    {
        int i = Level - 1;
        ProCamera2DNumericBoundaries.BottomBoundary = DataCamera.ListBoundaries[i].Bot;
        ProCamera2DNumericBoundaries.LeftBoundary = DataCamera.ListBoundaries[i].Left;
        ProCamera2DNumericBoundaries.RightBoundary = DataCamera.ListBoundaries[i].Right;
        ProCamera2DNumericBoundaries.TopBoundary = DataCamera.ListBoundaries[i].Top;
    }

    /// <summary>
    /// Each handler looks up the panel components on every change and writes the value into all
    /// four coin or gem labels; a value of 1500 shows as "1500".
    /// </summary>
    private void ActionTextUi()
    {
        OnCoinChanged += current =>
        {
            PanelMainMenu.GetComponent<MainMenuControl>()._textCoin.text = current.ToString();
            PanelCharacter.GetComponent<PanelCharacterControl>()._textCoin.text = current.ToString();
            PanelMapLevel.GetComponent<PanelMaplvControl>()._textCoin.text = current.ToString();
            PanelShop.GetComponent<PanelShopNew>().TxtCoin.text = current.ToString();
        };
        OnGemChanged += current =>
        {
            PanelMainMenu.GetComponent<MainMenuControl>()._textGem.text = current.ToString();
            PanelCharacter.GetComponent<PanelCharacterControl>()._textGem.text = current.ToString();
            PanelMapLevel.GetComponent<PanelMaplvControl>()._textGem.text = current.ToString();
            PanelShop.GetComponent<PanelShopNew>().TxtGem.text = current.ToString();
        };
    }

    /// <summary>
    /// Camera.main is the first enabled camera tagged MainCamera, so the three components must sit
    /// on that camera.
    /// </summary>
    private void GetProCamera2D()
    {
        Camera2DTransitionsFx = Camera.main.GetComponent<ProCamera2DTransitionsFX>();
        ProCamera2DNumericBoundaries = Camera.main.GetComponent<ProCamera2DNumericBoundaries>();
        ProCamera2D = Camera.main.GetComponent<ProCamera2D>();
    }

    /// <summary>
    /// Restores the snapshot SaveCam took, passing bottom, left, right and top in the order the
    /// overload below expects.
    /// </summary>
    public void ReSetBoundaries()
    {
        SetBoundaries(GioiHanMap.UseBottom, GioiHanMap.UseLeft, GioiHanMap.UseRight, GioiHanMap.UseTop);
    }

    public void SetBoundaries(float bot, float left, float right, float top)
    {
        ProCamera2DNumericBoundaries.BottomBoundary = bot;
        ProCamera2DNumericBoundaries.LeftBoundary = left;
        ProCamera2DNumericBoundaries.RightBoundary = right;
        ProCamera2DNumericBoundaries.TopBoundary = top;
    }
    /// <summary>
    /// Clearing the listeners first keeps repeated calls from stacking handlers, so one press never
    /// fires an action twice.
    /// </summary>
    public void RegisterEvent()
    {
        BtnLeft.onDown.RemoveAllListeners();
        BtnLeft.onUp.RemoveAllListeners();
        BtnRight.onDown.RemoveAllListeners();
        BtnRight.onUp.RemoveAllListeners();
        BtnAttack.onDown.RemoveAllListeners();
        BtnJump.onPressed.RemoveAllListeners();
        BtnJump.onUp.RemoveAllListeners();
        BtnSkill.onDown.RemoveAllListeners();
        BtnSPell1.onDown.RemoveAllListeners();
        BtnSPell2.onDown.RemoveAllListeners();
        BtnHealing.onDown.RemoveAllListeners();
        // Each handler resolves PlayerController.Ins when pressed, not when registered, so it
        // follows whatever instance is current.
        BtnLeft.onDown.AddListener(() =>
        {
            PlayerController.Ins.PlayerMovement.Button_Left_Press();
        });
        BtnLeft.onUp.AddListener(() =>
        {
            PlayerController.Ins.PlayerMovement.Button_Left_Up();
        });
        BtnRight.onDown.AddListener(() =>
        {
            PlayerController.Ins.PlayerMovement.Button_Right_Press();
        });
        BtnRight.onUp.AddListener(() =>
        {
            PlayerController.Ins.PlayerMovement.Button_Right_Up();
        });
        BtnJump.onDown.AddListener(() =>
        {
            PlayerController.Ins.PlayerMovement.Button_Jump_press();
        });
        BtnAttack.onDown.AddListener(() =>
        {
            PlayerController.Ins.Button_Attack_Press();
        });
        BtnSkill.onDown.AddListener(() =>
        {
            // The button's transform is passed along so the player code can work with the pressed
            // button.
            PlayerController.Ins.Button_Skill_Press(BtnSkill.transform);
        });
        BtnSPell1.onDown.AddListener(() =>
        {
            PlayerController.Ins.Button_SPell_Press(BtnSPell1.transform);
        });
        BtnSPell2.onDown.AddListener(() =>
        {
            PlayerController.Ins.Button_SPell2_Press(BtnSPell2.transform);
        });
        BtnHealing.onDown.AddListener(() =>
        {
            PlayerController.Ins.BtnHealing();
        });
    }

    /// <summary>
    /// Shows the saved count of health items on the healing button; the button's first child must
    /// hold a TextMeshProUGUI.
    /// </summary>
    public void SetBtnHealing()
    {
        BtnHealing.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text =
            CreatDataJson.SaveDataInfo.SlgItemHealth.ToString();
    }

    /// <summary>
    /// Hides every sword and sword particle on both the player and the main-menu preview, then
    /// turns on only the equipped one so exactly one model shows.
    /// </summary>
    public void ChangeSword()
    {
        var sword = PlayerObj.GetComponent<PlayerController>().Sword;
        foreach (var fc in sword)
        {
            fc.SetActive(false);
        }

        var swordUi = PanelMainMenu.GetComponent<MainMenuControl>().SwordUI;
        foreach (var fc in swordUi)
        {
            fc.SetActive(false);
        }

        var particleUi = PanelMainMenu.GetComponent<MainMenuControl>().ParticleSwordUI;
        foreach (var fc in particleUi)
        {
            fc.SetActive(false);
        }

        var particleSword = PlayerObj.GetComponent<PlayerController>().ParticleSword;
        foreach (var fc in particleSword)
        {
            fc.SetActive(false);
        }

        // With no sword equipped, the default model at index 0 shows without any particle.
        if (CreatDataJson.ChangeSword == null)
        {
            sword[0].SetActive(true);
            swordUi[0].SetActive(true);
        }
        else
        {
            // Sword and particle lists are offset by one, so Id 3 turns on sword[3] and
            // particle[2]; here Id must be at least 1, or the particle index becomes -1.
            sword[CreatDataJson.ChangeSword.Id].SetActive(true);
            swordUi[CreatDataJson.ChangeSword.Id].SetActive(true);

            particleSword[CreatDataJson.ChangeSword.Id - 1].SetActive(true);
            particleUi[CreatDataJson.ChangeSword.Id - 1].SetActive(true);
        }
    }

    /// <summary>
    /// Hides both rank meshes, then picks mesh and outline texture from the current player's saved
    /// rank.
    /// </summary>
    public void ChangeTextureRank()
    {
        var rank = PlayerObj.GetComponent<PlayerController>().RankMesh;
        foreach (var fc in rank)
        {
            fc.SetActive(false);
        }

        var rankUi = PanelMainMenu.GetComponent<MainMenuControl>().RankMeshUI;
        foreach (var fc in rankUi)
        {
            fc.SetActive(false);
        }

        int rankPlayer = CreatDataJson.ListDataPlayer[PlayerController.Ins.id].Rank;
        // Ranks 1 and 2 use mesh 0 and ranks 3 and up use mesh 1; the texture index is rank - 1,
        // so rank 3 gives rank[1] with TexturePlayer[2], and ranks outside 1 to 4 get a mesh but
        // keep the current texture.
        if (rankPlayer <= 2)
        {
            rank[0].SetActive(true);
            rankUi[0].SetActive(true);
            if (rankPlayer == 1)
            {
                PlayerController.Ins.OutlineObj.SetTexture("_Texture", TexturePlayer[0]);
            }
            else if (rankPlayer == 2)
            {
                PlayerController.Ins.OutlineObj.SetTexture("_Texture", TexturePlayer[1]);
            }
        }
        else
        {
            rank[1].SetActive(true);
            rankUi[1].SetActive(true);
            if (rankPlayer == 3)
            {
                PlayerController.Ins.OutlineObj.SetTexture("_Texture", TexturePlayer[2]);
            }
            else if (rankPlayer == 4)
            {
                PlayerController.Ins.OutlineObj.SetTexture("_Texture", TexturePlayer[3]);
            }
        }
    }

    /// <summary>
    /// Every pool name below must be registered with PoolManager by the time Start runs, or the
    /// lookup throws KeyNotFoundException.
    /// </summary>
    private void InitPools()
    {
        InitDict("deco", ref DecoDict);
        InitDict("duongchay", ref DuongChayDict);
        InitDict("background", ref BackgroundDict);
        InitDict("enemy", ref EnemyDict);
        InitDict("obstacles", ref ObstaclesDict);
        InitDict("objects", ref ObjectDict);

        deco = PoolManager.Pools["deco"];
        duongchay = PoolManager.Pools["duongchay"];
        enemy = PoolManager.Pools["enemy"];
        items = PoolManager.Pools["items"];
        objects = PoolManager.Pools["objects"];
        obstacles = PoolManager.Pools["obstacles"];
        effects = PoolManager.Pools["effects"];
        background = PoolManager.Pools["background"];
        prefaps = PoolManager.Pools["prefaps"];
        equipment = PoolManager.Pools["equipment"];
    }

    /// <summary>
    /// Loads every GameObject under Resources/folderName and keys it by prefab name; an empty
    /// folder leaves the dictionary empty, and two prefabs with the same name make Add throw.
    /// </summary>
    private void InitDict(string folderName, ref Dictionary<string, GameObject> dict)
    {
        GameObject[] prefabs = Resources.LoadAll<GameObject>(folderName);
        foreach (GameObject prefab in prefabs)
        {
            dict.Add(prefab.name, prefab);
        }
    }

    /// <summary>
    /// Shows all eight touch buttons, then sets up each spell slot from the equipped spell.
    /// </summary>
    public void ShowEasyTouchBtn()
    {
        BtnLeft.gameObject.SetActive(true);
        BtnRight.gameObject.SetActive(true);
        BtnJump.gameObject.SetActive(true);
        BtnAttack.gameObject.SetActive(true);
        BtnSkill.gameObject.SetActive(true);
        BtnSPell1.gameObject.SetActive(true);
        BtnSPell2.gameObject.SetActive(true);
        BtnHealing.gameObject.SetActive(true);

        // An equipped spell gets its icon on both button states and on the cooldown image, is
        // enabled, and has its cooldown delay set from its Id.
        if (CreatDataJson.ChangeSpell1 != null)
        {
            BtnSPell1.normalSprite = SpriteEsp[CreatDataJson.ChangeSpell1.Id];
            BtnSPell1.pressedSprite = SpriteEsp[CreatDataJson.ChangeSpell1.Id];
            BtnSPell1.GetComponent<UnityEngine.UI.Image>().sprite = SpriteEsp[CreatDataJson.ChangeSpell1.Id];
            ImageCoolDown1.sprite = SpriteEsp[CreatDataJson.ChangeSpell1.Id];
            BtnSPell1.activated = true;
            SetCoolDownSpell(CreatDataJson.ChangeSpell1, BtnSPell1.GetComponent<CoolDownControll>());
        }
        else
        {
            // An empty slot shows icon 0 and is disabled; its cooldown delay is left as it was.
            BtnSPell1.normalSprite = SpriteEsp[0];
            BtnSPell1.pressedSprite = SpriteEsp[0];
            BtnSPell1.GetComponent<UnityEngine.UI.Image>().sprite = SpriteEsp[0];
            ImageCoolDown1.sprite = SpriteEsp[0];
            BtnSPell1.activated = false;
        }

        if (CreatDataJson.ChangeSpell2 != null)
        {
            BtnSPell2.normalSprite = SpriteEsp[CreatDataJson.ChangeSpell2.Id];
            BtnSPell2.pressedSprite = SpriteEsp[CreatDataJson.ChangeSpell2.Id];
            BtnSPell2.GetComponent<UnityEngine.UI.Image>().sprite = SpriteEsp[CreatDataJson.ChangeSpell2.Id];
            ImageCoolDown2.sprite = SpriteEsp[CreatDataJson.ChangeSpell2.Id];
            BtnSPell2.activated = true;
            SetCoolDownSpell(CreatDataJson.ChangeSpell2, BtnSPell2.GetComponent<CoolDownControll>());
        }
        else
        {
            BtnSPell2.normalSprite = SpriteEsp[0];
            BtnSPell2.pressedSprite = SpriteEsp[0];
            BtnSPell2.GetComponent<UnityEngine.UI.Image>().sprite = SpriteEsp[0];
            ImageCoolDown2.sprite = SpriteEsp[0];
            BtnSPell2.activated = false;
        }
    }

    /// <summary>
    /// Maps spell Ids 1 to 11 to their cooldown fields; Id 4 gives CoolDownSp4, 0.07 by default,
    /// and any other Id gives a delay of 0.
    /// </summary>
    private void SetCoolDownSpell(Equipments eq, CoolDownControll Cool)
    {
        float delay = 0;
        switch (eq.Id)
        {
            case 1:
                delay = CoolDownSp1;
                break;
            case 2:
                delay = CoolDownSp2;
                break;
            case 3:
                delay = CoolDownSp3;
                break;
            case 4:
                delay = CoolDownSp4;
                break;
            case 5:
                delay = CoolDownSp5;
                break;
            case 6:
                delay = CoolDownSp6;
                break;
            case 7:
                delay = CoolDownSp7;
                break;
            case 8:
                delay = CoolDownSp8;
                break;
            case 9:
                delay = CoolDownSp9;
                break;
            case 10:
                delay = CoolDownSp10;
                break;
            case 11:
                delay = CoolDownSp11;
                break;
        }
        Cool.Delay = delay;
    }

    public void HideEasyTouchBtn()
    {
        BtnLeft.gameObject.SetActive(false);
        BtnRight.gameObject.SetActive(false);
        BtnJump.gameObject.SetActive(false);
        BtnAttack.gameObject.SetActive(false);
        BtnSkill.gameObject.SetActive(false);
        BtnSPell1.gameObject.SetActive(false);
        BtnSPell2.gameObject.SetActive(false);
        BtnHealing.gameObject.SetActive(false);
    }

    public void ShowMissionStart()
    {
        PanelMissionStart.gameObject.SetActive(true);
    }

    public void HideMissionStart()
    {
        PanelMissionStart.gameObject.SetActive(false);
    }

    public void ShowWin()
    {
        // Once IsLose is set, none of the panel, sound or payout below happens.
        if (IsLose) return;
        PanelWin.gameObject.SetActive(true);
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Win);
        // FinishMission has already raised Level, so the finished mission is entry Level - 2. The "Coin:"
        // line is written before the bonus is added, so it shows the balance before the payout.
        int coinBonus = CreatDataJson.DescriptDataMission[Level - 2].BonusCoin;
        PanelWin.GetComponent<PanelWinControl>().TextCoinBonusWin.text = "Bonus: " + coinBonus;
        PanelWin.GetComponent<PanelWinControl>().TextCoinWin.text = "Coin: " + CreatDataJson.SaveDataInfo.Coin;
        // The new balance is saved before the listeners refresh the coin labels.
        CreatDataJson.SaveDataInfo.Coin += coinBonus;
        CreatDataJson.SaveSetDataInfo();
        OnCoinChanged.Invoke(CreatDataJson.SaveDataInfo.Coin);
    }

    public void ShowLose()
    {
        // Once IsWin is set, no lose panel or sound appears.
        if (IsWin) return;
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Lose);
        PanelLose2.gameObject.SetActive(true);
    }

    public void ShowPause()
    {
        // Setting timeScale to 0 stops scaled time, so WaitForSeconds coroutines such as
        // LoadMissionGame and SaveCam stall until HidePause sets it back to 1.
        API.ShowFull();
        PanelPause.gameObject.SetActive(true);
        Time.timeScale = 0;
    }

    public void HideWin()
    {
        PanelWin.gameObject.SetActive(false);
    }

    public void HideLose()
    {
        PanelLose2.gameObject.SetActive(false);
    }

    /// <summary>
    /// timeScale is restored first, which the home and restart paths need before starting any timed
    /// coroutine.
    /// </summary>
    public void HidePause()
    {
        Time.timeScale = 1;
        PanelPause.gameObject.SetActive(false);
    }

    public void ShowMainMenu()
    {
        PanelMainMenu.gameObject.SetActive(true);
    }

    public void HideMainMenu()
    {
        PanelMainMenu.gameObject.SetActive(false);
    }

    public void ShowMapLevel()
    {
        PanelMapLevel.gameObject.SetActive(true);
    }

    public void HideMapLevel()
    {
        PanelMapLevel.gameObject.SetActive(false);
    }

    public void ShowPanelMenuGame()
    {
        PanelMenuGame.gameObject.SetActive(true);
    }

    public void HidePanelMenuGame()
    {
        PanelMenuGame.gameObject.SetActive(false);
    }

    public void ShowPanelSettings()
    {
        PanelSetting.gameObject.SetActive(true);
    }

    public void HidePanelSettings()
    {
        PanelSetting.gameObject.SetActive(false);
    }

    public void ShowPanelCharacter()
    {
        PanelCharacter.gameObject.SetActive(true);
    }

    public void HidePanelCharacter()
    {
        PanelCharacter.gameObject.SetActive(false);
    }

    public void ShowPanelShopCoin()
    {
        PanelShopCoin.gameObject.SetActive(true);
    }

    public void HidePanelShopCoin()
    {
        PanelShopCoin.gameObject.SetActive(false);
    }

    public void ShowPanelShopGem()
    {
        PanelShopGem.gameObject.SetActive(true);
    }

    public void HidePanelShopGem()
    {
        PanelShopGem.gameObject.SetActive(false);
    }

    public void ShowPanelShop()
    {
        PanelShop.gameObject.SetActive(true);
    }

    public void HidePanelShop()
    {
        PanelShop.gameObject.SetActive(false);
    }

    public void HidePanelTreasure()
    {
        PanelTreasure.gameObject.SetActive(false);
    }

    public void ShowPanelTreasure()
    {
        PanelTreasure.gameObject.SetActive(true);
    }

    public void HidePanelInventory()
    {
        PanelInventory.gameObject.SetActive(false);
    }

    public void ShowPanelInventory()
    {
        PanelInventory.gameObject.SetActive(true);
    }

    public void HidePanelEquipInfo()
    {
        PanelEquipInfo.gameObject.SetActive(false);
    }

    public void ShowPanelAchievement()
    {
        PanelAchievement.gameObject.SetActive(true);
    }

    public void HidePanelAchievement()
    {
        PanelAchievement.gameObject.SetActive(false);
    }

    public void ShowPanelDaily()
    {
        PanelDaily.gameObject.SetActive(true);
    }

    public void HidePanelDaily()
    {
        PanelDaily.gameObject.SetActive(false);
    }

    public void ShowPanelEquipInfo(int index, Sprite sprite, string textNameEquip, string textClassEquip,
        string textDesEquip)
    {
        PanelEquipInfo.gameObject.SetActive(true);

        PanelEquipInfo.GetComponent<PanelEquipInfoControl>().SetButton();
        PanelEquipInfo.GetComponent<PanelEquipInfoControl>().Index = index;
        AvatarEquipInfo.sprite = sprite;
        TextNameEquipInfo.text = textNameEquip;
        TextClassEquipInfo.text = textClassEquip;
        TextDesEquipInfo.text = textDesEquip;
    }

    /// <summary>
    /// Returns to the main menu: all result and pause panels close (HidePause also unfreezes time),
    /// the player is hidden, and every spawned level object goes back to its pool.
    /// </summary>
    public void BtnHome()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out);
        HideWin();
        HideLose();
        HidePause();
        ShowMainMenu();
        PlayerObj.SetActive(false);
        TextRoundMis4.SetActive(false);
        RemoveAll();
        HideEasyTouchBtn();
        HidePanelMenuGame();
    }

    /// <summary>
    /// LoadMissionGame loads whatever Level holds at that moment, so the next level depends on
    /// Level having already been advanced.
    /// </summary>
    public void BtnNextLevel()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        HideWin();
        StartCoroutine(LoadMissionGame());
    }

    /// <summary>
    /// HidePause runs before the coroutine starts, so its half-second wait runs in unfrozen time.
    /// </summary>
    public void BtnRestart()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out);
        HideWin();
        HideLose();
        HidePause();
        StartCoroutine(LoadMissionGame());
    }

    /// <summary>
    /// Closes the lose panel and lets PlayerController resume the current run without reloading the
    /// level.
    /// </summary>
    public void Continue()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out);
        HideLose();
        PlayerController.Ins.Continue();
    }

    /// <summary>
    /// A continue costs 1000 coins; a balance of 1200 becomes 200 and play resumes, while 999 opens
    /// the coin shop and leaves the lose panel open.
    /// </summary>
    public void CoinContinue()
    {
        if (CreatDataJson.SaveDataInfo.Coin >= 1000)
        {
            CreatDataJson.SaveDataInfo.Coin -= 1000;
            CreatDataJson.SaveSetDataInfo();
            if (OnCoinChanged != null)
                OnCoinChanged.Invoke(CreatDataJson.SaveDataInfo.Coin);
            Continue();
        }
        else
        {
            PanelMainMenu.GetComponent<MainMenuControl>().BtnShopCoin();
        }
    }

    /// <summary>
    /// Continue runs only from the video callback, and only if a video is available; otherwise
    /// nothing happens.
    /// </summary>
    public void AdsContinue()
    {
        if (API.CheckHasVideo())
        {
            API.ShowVideo(() =>
            {
                Continue();
            });
        }
    }

    /// <summary>
    /// Closes the menus that can be open at play time before starting the current Level.
    /// </summary>
    public void BtnPlay()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out);
        HideMainMenu();
        HideMissionStart();
        HideMapLevel();
        LoadStartGame();
    }

    public void LoadStartGame()
    {
        // Unlike LoadMissionGame, this reloads at once with no wait and no change to the follow
        // smoothing.
        Camera2DTransitionsFx.TransitionExit();
        ShowPanelMenuGame();
        // The player is moved to the origin, with no checkpoint yet, and reset before LoadLevel
        // spawns the new layout around it.
        PlayerController.Ins.gameObject.transform.position = Vector3.zero;
        PlayerController.Ins.CheckPoint = Vector3.zero;
        PlayerController.Ins.ResetPlayer();
        turn = 0;
        LoadLevel(Level);
    }

    /// <summary>
    /// Horizontal smoothing is set to 0 so the camera jumps with the player back to the origin
    /// instead of sliding across the map, then set to 0.1 once the reset is done.
    /// </summary>
    public IEnumerator LoadMissionGame()
    {
        Camera2DTransitionsFx.TransitionExit();
        ProCamera2D.HorizontalFollowSmoothness = 0;
        // This wait uses scaled time, so it never ends while timeScale is 0.
        yield return new WaitForSeconds(0.5f);
        PlayerObj.transform.position = Vector3.zero;
        PlayerController.Ins.CheckPoint = Vector3.zero;
        PlayerController.Ins.ResetPlayer();
        ProCamera2D.HorizontalFollowSmoothness = 0.1f;
        turn = 0;
        LoadLevel(Level);
    }

    /// <summary>
    /// Builds the level's track, foreground and background from the asset "LV" + level, so level 7
    /// reads "LV7"; a missing asset leaves data null and the next line throws.
    /// </summary>
    public virtual void LoadLevelWithScriptableObject(int level)
    {
        // Levels up to 10 play one ambient track and higher levels play another.
        if (level <= 10)
        {
            SoundController.Instance.PlayBg(SoundController.Instance.Sound.map_background_wind_chimes);
        }
        else
        {
            SoundController.Instance.PlayBg(SoundController.Instance.Sound.map_hang_dong);
        }
        ObjectBaseInfor data = Resources.Load<ObjectBaseInfor>("LV" + level);
        List<BaseInfor> list = data.Infors;
        foreach (BaseInfor infor in list)
        {
            // An empty Type means a track piece, "deco" and "tiencanh" go to the deco pool, and
            // "bg" and "scollbg" go to the background pool; the Name must be a key in that
            // dictionary, or the lookup throws.
            if (infor.Type == string.Empty)
            {
                spawned = duongchay.Spawn(DuongChayDict[infor.Name]);
            }
            else if (infor.Type == "deco" || infor.Type == "tiencanh")
            {
                spawned = deco.Spawn(DecoDict[infor.Name]);
            }
            else if (infor.Type == "bg" || infor.Type == "scollbg")
            {
                spawned = background.Spawn(BackgroundDict[infor.Name]);
            }
            else
            {
                spawned = null;
            }

            // A Type that matches none of the branches spawns nothing, and the entry is skipped.
            if (spawned != null)
            {
                spawned.transform.SetParent(CreatDuongChay);
                // Each spawned prefab must carry an ObjectBase, which takes its placement and
                // settings from the asset entry.
                spawned.GetComponent<ObjectBase>().SetInforWithScriptableObject(infor);
            }
        }
    }

    /// <summary>
    /// Spawns the level's gameplay contents from the asset "Data" + level, with the same name-keyed
    /// lookups as the layout loader.
    /// </summary>
    public virtual void LoadDataWithScriptableObject(int level)
    {
        ObjectDataInfor data = Resources.Load<ObjectDataInfor>("Data" + level);
        List<DataInfor> list = data.Infors;
        foreach (DataInfor infor in list)
        {
            // An empty Type means an enemy, "obj" a level object and "obs" an obstacle.
            if (infor.Type == string.Empty)
            {
                spawned = enemy.Spawn(EnemyDict[infor.Name]);
            }
            else if (infor.Type == "obj")
            {
                spawned = objects.Spawn(ObjectDict[infor.Name]);
            }
            else if (infor.Type == "obs")
            {
                spawned = obstacles.Spawn(ObstaclesDict[infor.Name]);
            }
            else
            {
                spawned = null;
            }

            // A Type that matches none of the branches spawns nothing, and the entry is skipped.
            if (spawned != null)
            {
                spawned.transform.SetParent(CreatDataMission);
                // Each spawned prefab must carry an ItemBase, which takes its settings from the
                // data entry.
                spawned.GetComponent<ItemBase>().SetInforWithScriptableObject(infor);
            }
        }
    }

    /// <summary>
    /// The order matters: the win and lose flags are cleared and the previous level is despawned
    /// before anything new spawns, so old objects return to their pools first.
    /// </summary>
    public void LoadLevel(int level)
    {
        Camera2DTransitionsFx.TransitionEnter();
        ProCamera2D.FollowHorizontal = true;
        IsWin = false;
        IsLose = false;
        TextRoundMis4.SetActive(false);
        RemoveAll();
        SetBtnHealing();
        ShowEasyTouchBtn();
        PlayerObj.SetActive(true);
        // The key flag is cleared for each new attempt.
        Woodenkey1 = false;

        LoadLevelWithScriptableObject(Level);
        LoadDataWithScriptableObject(Level);
        // The boundary snapshot is taken after the spawn so it matches the level just built.
        StartCoroutine(SaveCam());
    }

    /// <summary>
    /// Records the boundaries in effect half a second after the spawn; the wait uses scaled time,
    /// so it stalls while the game is paused.
    /// </summary>
    private IEnumerator SaveCam()
    {
        yield return new WaitForSeconds(0.5f);
        GioiHanMap.UseBottom = ProCamera2DNumericBoundaries.BottomBoundary;
        GioiHanMap.UseTop = ProCamera2DNumericBoundaries.TopBoundary;
        GioiHanMap.UseLeft = ProCamera2DNumericBoundaries.LeftBoundary;
        GioiHanMap.UseRight = ProCamera2DNumericBoundaries.RightBoundary;
    }

    /// <summary>
    /// Returns every spawned instance in eight pools to its pool; the prefaps and equipment pools
    /// are not cleared here.
    /// </summary>
    public void RemoveAll()
    {
        enemy.DespawnAll();
        items.DespawnAll();
        background.DespawnAll();
        objects.DespawnAll();
        obstacles.DespawnAll();
        deco.DespawnAll();
        duongchay.DespawnAll();
        effects.DespawnAll();
    }
}
