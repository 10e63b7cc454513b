/*
 * Acts as the game's central Unity controller: a single component holding scene references,
 * run-state flags and stored counters. Awake publishes the instance. Start then loads or creates
 * the saved values (language, hiscore, currencies, chests, purchase flags, booster counts),
 * refreshes the interface, clones collectibles, spawns backgrounds and restores the saved burner
 * and steel bar. If the tutorial has not been completed, Start begins play at once. StartGame
 * works out the chosen burner and steel bar from whichever child objects are active and checks the
 * saved ownership string. When that check passes, it resets the per-run state, sets the starting
 * heat from the burner's power and starts the delayed start coroutine. Static fields such as
 * gameOn and heatFloat are read and written through the type rather than through an instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is set before any Start method runs and can be used from other
    /// scripts' Start.
    /// </summary>
    public static GameManager instance;
    public static int languageNumber;

    /// <summary>
    /// Each trail gets its own sorting layer name in Start; StartGame sets the black and colored
    /// trail lifetimes to 5 seconds normally and 20 during the tutorial.
    /// </summary>
    public TrailRenderer objectTrailColored, objectTrailColoredShade, objectTrailHot, objectTrailBlack;

    public GameObject hotObjectHolder, hotObjectGuide;

    public ParticleSystem coolParticles;

    public GameObject cameraHolder;
    public Animator cameraShake;
    public Animator cameraVisionBoosterAnimator;
    public ParticleSystem meltingParticles;
    /// <summary>
    /// Starts false and is set back to false by StartGame at the end of each game start.
    /// </summary>
    bool ableToControl = false;

    public static bool gameOn;
    public static bool gameOnSecond;
    public static bool freeFall;
    public static bool inHotWater;
    public static bool inRock;

    public GameObject recordLine;

    public Animator currencyAnimator, specialCurrencyAnimator;

    public GameObject doubleCoinsIndicator;
    public static bool doubleCoinsActivated;

    public Text currencyAmountText, specialCurrencyAmountText, hiscoreAmountText;
    public Image hiscoreCrownImage;
    public Sprite hiscoreCrown, currentCrown;

    int currency, specialCurrency, oldHiscore;
    public static int bombShieldAmount;

    /// <summary>
    /// heatFloat is seeded in StartGame with the selected burner's entry in burnerPowerList;
    /// universalSpeed is set to 5 at the same point.
    /// </summary>
    public static float heatFloat, visualHeatFloat, universalSpeed;
    float startSlowFloat;
    public static float speedUpFloat, slowDownFloat;

    int chestAmount;
    int booster1amount, booster2amount, booster3amount;
    /// <summary>
    /// Only booster1price and booster2price are used in this part of the class: Start writes them
    /// into every Text in booster1priceTexts and booster2priceTexts.
    /// </summary>
    int booster1price = 25, booster2price = 100, booster3price = 200;
    int booster4price = 50, booster5price = 200, booster6price = 350;
    int booster7price = 5, booster8price = 20, booster9price = 35;
    int requirementToColdUpgrade = 2000, requirementToHotUpgrade = 4000;
    public bool booster1activated, booster2activated;
    public static bool booster3activated;

    public GameObject booster1checkmark, booster2checkmark, booster3checkmark;
    public List<Text> booster1priceTexts, booster2priceTexts;
    public Sprite booster1sprite, booster2sprite, booster3sprite;
    public Sprite booster4sprite, booster5sprite, booster6sprite;
    public Sprite booster7sprite, booster8sprite, booster9sprite;
    public List<Text> booster1texts, booster2texts, booster3texts;
    public List<GameObject> booster1infinities, booster2infinities, booster3infinities;

    /// <summary>
    /// Written to the "Version" PlayerPrefs key on every Start, replacing whatever value was
    /// stored.
    /// </summary>
    int version = 1;

    public Animator visionBoosterHolderAnimator, shieldBoosterHolderAnimator, wealthBoosterHolderAnimator;
    public Animator chestHolderAnimator, visionBoosterAddAnimator, shieldBoosterAddAnimator, wealthBoosterAddAnimator;

    public GameObject steelBarStar;
    public Sprite coinsFromAdSprite, diamondFromAdSprite;

    float steelBarR, steelBarG, steelBarB, steelBarA;

    public SpriteRenderer hotObjectSprite;

    public GameObject menuScreen;

    public GameObject gameOverScreen;
    public Text gameOverScreenScore;
    public GameObject gameOverMonetiseIapAd, gameOverMonetiseDiamondAd, gameOverMonetiseChestAd;
    public Text gameOverMonetiseIapAdText, gameOverMonetiseDiamondAmountText, gameOverMonetiseChestAmounText;
    public Image gameOverMonetiseIapAdImage;
    public string gameOverMonetiseSelectedAdIdentifier;

    public GameObject deathReasonScreen;
    public Text deathReasonText;
    public Image deathReasonImage;
    public Animator deathReasonCurtainAnimator;
    public static string currentDeathReason;
    public Sprite deathReasonHot, deathReasonCold, deathReasonMine;

    public Animator storeButtonAnimator, steelBarButtonAnimator, burnerButtonAnimator, settingsButtonAnimator;
    public GameObject storeScreen, storeButtonCart, storeButtonX, burnerButtonFlame, steelbarButtonSteelbar;
    public GameObject storeTab1content, storeTab2content, storeTab3content, storeTab4content, storeTab5content;
    public Image storeButton1, storeButton2, storeButton3, storeButton4, storeButton5;

    public GameObject settingsTab1content, settingsTab2content, settingsTab3content, settingsTab4content, settingsTab5content;
    public Image settingsButton1, settingsButton2, settingsButton3, settingsButton4, settingsButton5;

    public GameObject visionTabIapPriceHolder, visionTabIapCheckmark, iapTabVisionIapPriceHolder, iapTabVisionIapCheckmark;
    public Text visionTabIapPriceText, iapTabVisionIapPriceText;

    public GameObject shieldTabIapPriceHolder, shieldTabIapCheckmark, iapTabShieldIapPriceHolder, iapTabShieldIapCheckmark;
    public Text shieldTabIapPriceText, iapTabShieldIapPriceText;

    public GameObject wealthTabIapPriceHolder, wealthTabIapCheckmark, iapTabWealthIapPriceHolder, iapTabWealthIapCheckmark;
    public Text wealthTabIapPriceText, iapTabWealthIapPriceText;

    public GameObject iapTabDoubleCoinsPriceHolder, iapTabDoubleCoinsCheckmark;
    public Text iaptabDoubleCoinsPriceText;

    public GameObject thermoMeterHolder, burnerHolder, burnerUiHolder, steelbarUiHolder, steelbarFullCollidersHolder;
    public BoxCollider2D steelbarBottomCollider;
    /// <summary>
    /// The burner and steel bar lists below are indexed by selectedBurner and selectedSteelbar, so
    /// each must have an entry for every child of its holder that can be active when StartGame
    /// runs.
    /// </summary>
    public List<float> bottomColliderWidths;
    public List<Sprite> steelbarSprites;
    public List<int> steelbarRequirements, steelbarBombShieldAmounts;
    public GameObject burnerUiMasterHolder, steelbarUiMasterHolder;

    public List<int> burnerPricesList;
    public List<int> burnerPowerList;
    public List<Sprite> burnerSpritesList;
    /// <summary>
    /// Loaded from "SavedBurner" and "SavedSteelbar" in Start, with 0 when the key is absent, then
    /// recomputed in StartGame from the sibling index of the active holder child.
    /// </summary>
    public static int selectedBurner;
    public static int selectedSteelbar;

    public ScrollRect burnerScrollRect, steelbarScrollRect;

    int requirementToRemoveMines, requirementToSpeedUpgrade;

    public Sprite speedUpgradeSprite, superSlowUpgradeSprite, superSpeedUpgradeSprite, coldUpgradeSprite, hotUpgradeSprite;

    bool checkedY10thisgame, crossedHiscoreThisGame;

    public List<float> speedIncreases;

    public static float doubleCoinsPriceFloat, unlimitedShieldsPriceFloat, unlimitedVisionsPriceFloat, unlimitedWealthPriceFloat;
    public static string currentIapItemIdentifierSelectedForPurchase;
    public static bool unlimitedShieldsActivated, unlimitedVisionsActivated, unlimitedWealthsActivated;

    float pauseSmoothener = 1;
    int hundreds = 100;

    public GameObject playButtonHintHolder, booster2HintHolder;

    public Color bonusLayerColor;
    public GameObject tutorialLines;
    public GameObject tutorialLine1, tutorialLine2, tutorialLine3, tutorialLine4, tutorialLine5;
    public Animator tutorialLine1animator, tutorialLine2animator, tutorialLine3animator, tutorialLine4animator, tutorialLine5animator;
    public GameObject tutorialMoveTipArrows;
    public GameObject tutorialScreen;
    public Text tutorialScreenText, tutorialScreenButtonText;
    public GameObject tutorialScreenMovementObject, tutorialScreenHotObject, tutorialScreenColdObject, tutorialScreenMineObject, tutorialScreenMissedHotObject, tutorialScreenHitColdObject, tutorialScreenHitMineObject, tutorialScreenTutorialCompletedObject, tutorialScreenCoinObject, tutorialScreenBurnerObject;
    /// <summary>
    /// True only when the "TutorialCompleted" key exists; its stored value is never read, only
    /// whether it is present.
    /// </summary>
    public static bool hasCompletedTutorial;
    public static int tutorialPhaseInteger;
    public Animator tutorialCurtainAnimator;
    bool gamePaused;
    public List<Vector2> tutorialWaterPocketPositions;
    public List<string> tutorialWaterPocketIdentifiers;

    bool shownTutorialMissedHot = false;
    bool shownTutorialHitCold = false;
    bool shownTutorialHitMine = false;

    private int lastScore;

    private float freeFallSpeedBonus;

    float startY;
    public GameObject collectiblesHolder;
    float collectibleYposition;
    public static int holesInteractedWithThisGame;
    bool firstHoleOfTheLayer;
    bool nextHoleIsFirstOfTheLayer;


    public GameObject background1, background2, background3, backgroundHolder;
    int deepestBackground;
    int currentBackground;
    int currentLayer;
    public List<Color> backgroundColors;
    public Color hiddenBackgroundColor, mapWaterColor;
    float objectYpos;

    public GameObject temperatureFlamesHolder;
    public List<GameObject> temperatureFlames;

    public List<GameObject> bombShields;

    public Color ownedItem, ownedSteelbar, notOwnedItem;

    public List<GameObject> addMoneyItems;
    int amountOfMoneyChanging;
    int amountToAddMoney, amountLeftToAddMoney;
    bool addingMoney;
    bool currentlyAddingMoneyVisually;

    public List<GameObject> addDiamondsItems;
    int amountOfDiamondsChanging;
    int amountToAddDiamonds, amountLeftToAddDiamonds;
    bool addingDiamonds;
    bool currentlyAddingDiamondsVisually;

    public Text chestAmountText;
    public Animator addChestAnimator;

    public GameObject purchaseScreen;
    public GameObject purchaseScreenInfoHolder;
    public Text purchaseScreenLayerText, purchaseScreenPriceText, purchaseScreenBurnerPowerText;
    public Image purchaseScreenItemImage;
    public Text purchaseScreenIapPriceText;

    public GameObject purchaseScreenCoinPriceHolder, purchaseScreenAdPriceHolder, purchaseScreenBurnerPowerHolder;

    public Text purchaseScreenCoinAmount, purchaseScreenHeaderText, purchaseScreenInfoText, purchaseScreenAmountText;

    public GameObject purchaseScreenInfiniteAmount, purchaseScreenAmountHolder;

    public GameObject purchaseScreenPurchaseButton, purchaseScreenPurchaseButtonCoin, purchaseScreenPurchaseButtonDiamond, purchaseScreenIapPurchaseButton;

    public Sprite removeMinesSprite, coldUpgradeSpriteBig, hotUpgradeSpriteBig, slowSpriteMedium, unlimitedShieldsSprite, unlimitedVisionsSprite, unlimitedWealthSprite, doubleCoinsSprite;
    int itemSelectedForPurchaseNum;
    public Animator confirmPurchaseCurtainAnimator;

    public Animator offerDiamondsCurtainAnimator;
    public Animator offerChestCurtainAnimator;

    public Animator changeUpgradeStateCurtainAnimator;

    public Sprite yellowCurtain, yellowCurtainRoll, redCurtain, redCurtainRoll, purpleCurtain, purpleCurtainRoll, blueCurtain, blueCurtainRoll, blackCurtain, blackCurtainRoll;
    string itemSelectedForPurchase = string.Empty;

    public GameObject offerDiamondsScreen;
    public GameObject offerChestScreen;
    public GameObject settingsScreen;
    public GameObject settingsButtonCogwheel, settingsButtonX;
    string selectedSettingsTab = "Tab1";
    string selectedStoreTab = "Tab1";
    public Color selectedTab, unSelectedTab;
    public GameObject mapListHolder, upgradeMapListHolder;
    public Sprite redFlag, yellowFlag, greenFlag;
    public int selectedIndexToChangeState;
    public GameObject changeUpgradeStateScreen;
    int requirementToUpgradeToSlow, requirementToUpgradeToSpeed = 1000, requirementToUpgradeToSuperSlow = 3000, requirementToUpgradeToSuperSpeed = 5000;
    public Text changeUpgradeStateAreaText;
    public GameObject superSlowLockedObject, superSlowUnlockedObject, superSpeedLockedObject, superSpeedUnlockedObject;
    public GameObject speedLockedObject, speedUnlockedObject;

    public SpriteRenderer groundFlag;
    public Color blackColor, whiteColor;


    bool removeMinesIsNew, speedIsNew, coldUpgradeIsNew, hotUpgradeIsNew;

    public Slider mapSlider;
    public ScrollRect mapScrollRect;

    public Slider storeMapSlider;
    public ScrollRect storeMapScrollRect;

    public Animator sliderAnimatorStoreMap;

    public GameObject bombHole;

    public List<Text> diamondRewardAmountTexts, chestRewardAmountTexts;

    bool adCheatPreventerActive;



    public GameObject steelbarNotification;
    public Text steelbarNotificationAmount;

    public GameObject rewardScreen;
    public Animator rewardScreenAnimator;
    public List<GameObject> rewardHolders;
    public List<string> rewardIdentifierList;
    public List<int> rewardAmountsList;
    public List<int> rewardExtraInfoList;
    public Image rewardScreenRewardImage;
    public Text rewardScreenAmountText;
    public Sprite chestSprite, rewardScreenCoinSprite, rewardScreenPurplePotionSprite, rewardScreenBluePotionSprite, rewardScreenYellowPotionSprite;

    string rewardIdentifierToBeClaimed;
    int rewardAmountToBeClaimed;


    /// <summary>
    /// Runs before every Start, which is why the singleton is assigned here and not in Start.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Overwrites the stored version unconditionally; nothing here reads an older value first.
        PlayerPrefs.SetInt("Version", version);

        // A first run with no "TutorialCompleted" key flags the speed and remove-mines upgrades as
        // new and shows the play button hint.
        if (PlayerPrefs.HasKey("TutorialCompleted"))
        {
            hasCompletedTutorial = true;
        }
        else
        {
            hasCompletedTutorial = false;
            speedIsNew = true;
            removeMinesIsNew = true;

            playButtonHintHolder.SetActive(true);
        }

        // Each save string key goes through WriteSaveString before SaveSteelbars and before
        // StartGame indexes "burnerOwnage" by selectedBurner, so that string must be long enough
        // to cover the selected index.
        WriteSaveString(true, "a", 0, "burnerOwnage");
        WriteSaveString(true, "a", 0, "steelbarOwnage");
        WriteSaveString(true, "a", 0, "mapUpgradesMines");
        WriteSaveString(true, "a", 0, "mapUpgradesSpeed");
        WriteSaveString(true, "a", 0, "mapUpgradesCold");
        WriteSaveString(true, "a", 0, "mapUpgradesHot");
        WriteSaveString(true, "a", 0, "mapReaches");

        SaveSteelbars();


        objectTrailColored.sortingLayerName = "TrailColored";
        objectTrailColoredShade.sortingLayerName = "TrailColoredShade";
        objectTrailBlack.sortingLayerName = "TrailBlack";
        objectTrailHot.sortingLayerName = "TrailHot";



        // Particle emission is switched off at load.
        meltingParticles.enableEmission = false;

        // Each block below reads a key if it is present; otherwise it stores a default so that
        // later reads find it. Language defaults to 1, hiscore, currency, special currency and
        // chests to 0.
        if (PlayerPrefs.HasKey("LanguageNumber"))
        {
            languageNumber = PlayerPrefs.GetInt("LanguageNumber");
        }
        else
        {
            languageNumber = 1;
            PlayerPrefs.SetInt("LanguageNumber", languageNumber);
        }

        if (!PlayerPrefs.HasKey("Hiscore"))
        {
            PlayerPrefs.SetInt("Hiscore", 0);
        }

        if (PlayerPrefs.HasKey("Currency"))
        {
            currency = PlayerPrefs.GetInt("Currency");
        }
        else
        {
            currency = 0;
            PlayerPrefs.SetInt("Currency", currency);
        }

        if (PlayerPrefs.HasKey("SpecialCurrency"))
        {
            specialCurrency = PlayerPrefs.GetInt("SpecialCurrency");
        }
        else
        {
            specialCurrency = 0;
            PlayerPrefs.SetInt("SpecialCurrency", specialCurrency);
        }


        if (PlayerPrefs.HasKey("Chests"))
        {
            chestAmount = PlayerPrefs.GetInt("Chests");
        }
        else
        {
            chestAmount = 0;
            PlayerPrefs.SetInt("Chests", chestAmount);
        }



        // GetInt returns 0 for a missing key, so a purchase flag counts as owned only when it was
        // stored as exactly 1; any other value turns the feature off.
        if (PlayerPrefs.GetInt("hasPurchasedDoubleCoins") == 1)
        {
            doubleCoinsIndicator.SetActive(true);
            doubleCoinsActivated = true;
        }
        else
        {
            doubleCoinsIndicator.SetActive(false);
            doubleCoinsActivated = false;
        }

        if (PlayerPrefs.GetInt("hasPurchasedUnlimitedVisions") == 1)
        {
            unlimitedVisionsActivated = true;
        }
        else
        {
            unlimitedVisionsActivated = false;
        }

        if (PlayerPrefs.GetInt("hasPurchasedUnlimitedShields") == 1)
        {
            unlimitedShieldsActivated = true;
        }
        else
        {
            unlimitedShieldsActivated = false;
        }


        if (PlayerPrefs.GetInt("hasPurchasedUnlimitedWealth") == 1)
        {
            unlimitedWealthsActivated = true;
        }
        else
        {
            unlimitedWealthsActivated = false;
        }


        // New players start with 2 of booster 1, 2 of booster 2 and none of booster 3, and these
        // defaults are saved right away.
        if (PlayerPrefs.HasKey("Booster1"))
        {
            booster1amount = PlayerPrefs.GetInt("Booster1");
        }
        else
        {
            booster1amount = 2;
            PlayerPrefs.SetInt("Booster1", booster1amount);
        }

        if (PlayerPrefs.HasKey("Booster2"))
        {
            booster2amount = PlayerPrefs.GetInt("Booster2");
        }
        else
        {
            booster2amount = 2;
            PlayerPrefs.SetInt("Booster2", booster2amount);
        }

        if (PlayerPrefs.HasKey("Booster3"))
        {
            booster3amount = PlayerPrefs.GetInt("Booster3");
        }
        else
        {
            booster3amount = 0;
            PlayerPrefs.SetInt("Booster3", booster3amount);
        }


        // These refreshes come after all the counters above are loaded, so the texts show the
        // stored amounts.
        UpdateCurrency();
        UpdateChestTexts(false);
        UpdateSpecialCurrency();
        UpdateHiscore();
        UpdateBurnerUserInterfaceList();
        UpdateSteelbarUserInterfaceList();
        UpdateBoosters();

        // Clones the holder's children back into the same holder; the counter cap stops the loop
        // once i exceeds childCount times 18. For example, with 4 children the check i > 72 breaks
        // after the 73rd clone.
        int i = 0;
        int holeHolderChildCount = collectiblesHolder.transform.childCount;

        foreach (Transform child in collectiblesHolder.transform)
        {
            i++;
            Instantiate(child.gameObject, collectiblesHolder.transform);

            if (i > holeHolderChildCount * 18)
                break;
        }



        // Backgrounds and the map are built before the selected burner and steel bar are restored
        // below.
        SpawnBackgrounds(true);
        UpdateMap(false, false);

        foreach (Text priceText in booster1priceTexts)
        {
            priceText.text = booster1price + "";
        }

        foreach (Text priceText in booster2priceTexts)
        {
            priceText.text = booster2price + "";
        }

        chestHolderAnimator.SetInteger("State", 1);

        UpdateGroundFlag();

        // The saved indices are applied and the scroll views positioned before the matching list
        // elements are told to play their animation. GetChild requires each index to be below that
        // holder's child count.
        selectedSteelbar = PlayerPrefs.GetInt("SavedSteelbar");
        selectedBurner = PlayerPrefs.GetInt("SavedBurner");
        UpdateBurner();
        UpdateSteelbar();
        UpdateBurnerAndSteelbarScrollRects();
        steelbarUiHolder.transform.GetChild(selectedSteelbar).GetComponent<ListElement>().playAnim = true;
        burnerUiHolder.transform.GetChild(selectedBurner).GetComponent<ListElement>().playAnim = true;


        UpdateAdRewardTexts();


        // An unfinished tutorial hides the three booster holders (State 0) and starts a game
        // straight from Start. Otherwise the holders are shown with State 1 and the menu waits for
        // the player.
        if (!hasCompletedTutorial)
        {
            visionBoosterHolderAnimator.SetInteger("State", 0);
            shieldBoosterHolderAnimator.SetInteger("State", 0);
            wealthBoosterHolderAnimator.SetInteger("State", 0);

            StartGame();

        }
        else
        {
            visionBoosterHolderAnimator.SetInteger("State", 1);
            shieldBoosterHolderAnimator.SetInteger("State", 1);
            wealthBoosterHolderAnimator.SetInteger("State", 1);
        }
    }


    /// <summary>
    /// Scrolls each list in proportion to the selected index. For example, burner 3 gives 3 × 0.22
    /// = 0.66, and steel bar 2 gives 2 × 0.13285714 ≈ 0.2657. An index large enough to push the
    /// product past 1 goes beyond the normalized range.
    /// </summary>
    public void UpdateBurnerAndSteelbarScrollRects()
    {
        burnerScrollRect.horizontalNormalizedPosition = selectedBurner * 0.22f;
        steelbarScrollRect.horizontalNormalizedPosition = selectedSteelbar * 0.13285714f;
    }

    /// <summary>
    /// Called from Start during the tutorial and presumably from the play button otherwise. The
    /// booster holders are shown and the booster 2 hint appears until "HasUsedBooster2" is stored
    /// as 1; both happen only after the tutorial.
    /// </summary>
    public void StartGame()
    {
        if (hasCompletedTutorial)
        {
            visionBoosterHolderAnimator.SetInteger("State", 1);
            shieldBoosterHolderAnimator.SetInteger("State", 1);
            wealthBoosterHolderAnimator.SetInteger("State", 1);

            if(PlayerPrefs.GetInt("HasUsedBooster2") != 1)
            {
                booster2HintHolder.SetActive(true);
            }
        }

        // Clears the pause state before anything else, so a game started after pausing begins
        // unpaused at full speed factor.
        gamePaused = false;
        pauseSmoothener = 1;
        GameObject selectedBurnerObject = null;
        // Keeps the last active child, so if several are active the highest sibling index wins. At
        // least one child must be active in each holder, or the GetSiblingIndex calls below fail
        // on a null object.
        foreach (Transform child in burnerHolder.transform)
        {
            if (child.gameObject.activeInHierarchy)
            {
                selectedBurnerObject = child.gameObject;
            }
        }

        GameObject selectedSteelbarObject = null;
        foreach (Transform child in steelbarFullCollidersHolder.transform)
        {
            if (child.gameObject.activeInHierarchy)
            {
                selectedSteelbarObject = child.gameObject;
            }
        }

        // These replace the indices loaded in Start with the ones matching the objects actually
        // shown.
        selectedBurner = selectedBurnerObject.transform.GetSiblingIndex();
        selectedSteelbar = selectedSteelbarObject.transform.GetSiblingIndex();

        // Play begins only when the selected burner's character in the "burnerOwnage" save string
        // is 'b'.
        if (PlayerPrefs.GetString("burnerOwnage")[selectedBurner] != 'b')
        {

        }
        else
        {
            // The shield count for this run comes from the selected steel bar's entry in
            // steelbarBombShieldAmounts.
            bombShieldAmount = steelbarBombShieldAmounts[selectedSteelbar];
            gameOnSecond = true;

            chestHolderAnimator.SetInteger("State", 0);

            // The hiscore display switches to the current-run crown and a score of 0. The stored
            // hiscore is kept in oldHiscore so it can be compared against later.
            hiscoreCrownImage.sprite = currentCrown;
            hiscoreAmountText.text = 0 + "";

            oldHiscore = PlayerPrefs.GetInt("Hiscore");

            // Per-run state is reset here: free fall is off, its speed bonus is cleared and
            // bonusLayer is set to -1 before a bonus layer may be chosen.
            freeFall = false;
            freeFallSpeedBonus = 0;
            bonusLayer = -1;

            int bonusLayerRandomNum = UnityEngine.Random.Range(0, 101);
        

            bonusLayerRandomNum = 1;
            if(bonusLayerRandomNum == 1)
            {
                // Random.Range with integer bounds excludes the upper bound, so a chosen bonus
                // layer is between 2 and 100 inclusive.
                bonusLayer = UnityEngine.Random.Range(2, 101);
            }
            


            bombHole.SetActive(false);

            // Per-game flags are cleared so that their checks can fire again in the new game.
            checkedY10thisgame = false;
            crossedHiscoreThisGame = false;
            // The maximum heat and the current heat both start at the selected burner's power. For
            // example, a burnerPowerList entry of 100 starts heatFloat at 100.
            currentMaxHeat = burnerPowerList[selectedBurner];
            heatFloat = burnerPowerList[selectedBurner];

            // The flames are updated after heatFloat is set, so they reflect the new starting
            // heat. Then the delayed start coroutine, the burner animation and the burner sound
            // are started, and the menu is hidden.
            UpdateTemperatureFlames();
            StartCoroutine(StartGameWithDelay());
            burnerHolder.transform.GetChild(selectedBurner).GetComponent<Animator>().SetInteger("State", 1);
            SoundManager.instance.BurnerStartingOrders(selectedBurner);
            menuScreen.SetActive(false);

            // Outside the tutorial the play hint is hidden, the thermometer shown and trails last
            // 5 seconds. During the tutorial trails last 20 seconds and the thermometer is left as
            // it is.
            if (hasCompletedTutorial)
            {
                playButtonHintHolder.SetActive(false);
                thermoMeterHolder.SetActive(true);

                objectTrailBlack.time = 5;
                objectTrailColored.time = 5;
            }
            else
            {
                objectTrailBlack.time = 20;
                objectTrailColored.time = 20;
            }

            // The slow-start value goes back to 0 and universalSpeed is set to 5 before
            // backgrounds are rebuilt. Control stays off at this point; the delayed start
            // coroutine begun above runs later.
            startSlowFloat = 0;
            universalSpeed = 5;
            SpawnBackgrounds(true);
            ableToControl = false;
        }
    }
}
